/*
 * Runs a console demo of the extension methods. It checks, reads and then writes the dotted path
 * Address.City on a nested Person. It converts a string to int, a bool to Visibility and a string
 * to a nullable DayOfWeek, then formats a TimeSpan.
 */
using System;
using System.Windows;
using jSLCore.Utility.Extensions;

namespace jSLCore.Example {
    public class Address {
        public string City { get; set; }
    }

    public class Person {
        public Address Address { get; set; }
    }

    public static class Program {
        public static void Main() {
            var person = new Person { Address = new Address { City = "Oslo" } };

            Console.WriteLine("HasProperty Address.City: " + person.HasProperty("Address.City"));
            Console.WriteLine("GetProperty Address.City: " + person.GetProperty<string>("Address.City"));
            person.SetProperty("Address.City", "Riga");
            Console.WriteLine("after SetProperty: " + person.GetProperty("Address.City"));

            Console.WriteLine("\"42\" to int: " + "42".CastOrConvert(typeof(int)));
            Console.WriteLine("false to Visibility: " + false.CastOrConvert(typeof(Visibility)));
            Console.WriteLine("\"Friday\" to DayOfWeek?: " + "Friday".CastOrConvert(typeof(DayOfWeek?)));

            // 3725 seconds is 1 hour, 2 minutes and 5 seconds.
            Console.WriteLine("3725 s as HH:MM:SS: " + TimeSpan.FromSeconds(3725).ToHHMMSS());
        }
    }
}
