/*
 * Reads, writes and tests properties of arbitrary objects by name through reflection, and converts
 * values between types. A dotted path such as "A.B.C" is split at its first dot: the first segment
 * is read with GetSimpleProperty and the rest is handled recursively, so every lookup ends in a
 * single-name reflection call. CastOrConvert tries a fixed sequence of conversions and hands byte
 * arrays to ConvertToImageSource. Small helpers format a TimeSpan and copy sequences.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using jSLCore.Client.Utility;
using System.Linq;

namespace jSLCore.Utility.Extensions {
    public static class TypeExpanderExtension {
        #region Определение существования свойства
        
        /// <summary>
        /// The lookup uses the runtime type of obj and an exact, case-sensitive name.
        /// </summary>
        private static bool SimpleHasProperty(this object obj, string property) {
            PropertyInfo pi = obj.GetType().GetProperty(property);

            return pi != null;
        }

        /// <summary>
        /// Определяет наличие свойства по названию, отдельные поля перечисляются через точку
        /// </summary>
        public static bool HasProperty(this object obj, string property) {
            // A null object has no properties, which also ends the walk when an intermediate value
            // on the path is null; an empty path counts as present.
            if (obj == null)
                return false;
            if (String.IsNullOrEmpty(property))
                return true;

            int index = property.IndexOf(".");
            if (index == -1) {
                return obj.SimpleHasProperty(property);
            }

            // Example: for "Owner.Name", "Owner" is checked and read, and "Name" is then tested
            // against its value.
            string first = property.Substring(0, index);

            if (!obj.SimpleHasProperty(first))
                return false;

            object nextObj = obj.GetSimpleProperty(first);
            string other = property.Substring(index + 1);
            return nextObj.HasProperty(other);
        }

        #endregion

        #region SETTER'S

        /// <summary>
        /// An unknown name throws NotImplementedException instead of being ignored, so a misspelled
        /// path fails loudly.
        /// </summary>
        private static void SetSimpleProperty(this object obj, string property, object value) {
            PropertyInfo pi = obj.GetType().GetProperty(property);
            if (pi != null) {
                pi.SetValue(obj, value, null);
                return;
            }

            throw new NotImplementedException(String.Format("Свойство {0} не найдено", property));
        }

        public static void SetProperty(this object obj, string property, object value) {
            if (String.IsNullOrEmpty(property)) {
                obj = value;
                return;
            }

            int index = property.IndexOf(".");
            if (index == -1) {
                obj.SetSimpleProperty(property, value);
                return;
            }

            // Every segment but the last is read, not set, so the assignment lands on the object
            // the path reaches.
            string first = property.Substring(0, index);
            object nextObj = obj.GetSimpleProperty(first);
            string other = property.Substring(index + 1);
            nextObj.SetProperty(other, value);
        }
        #endregion

        #region GETTER'S

        private static object GetSimpleProperty(this object obj, string property) {
            PropertyInfo pi = obj.GetType().GetProperty(property);
            if (pi != null) {
                return pi.GetValue(obj, null);
            }

            throw new NotImplementedException(String.Format("Свойство {0} не найдено", property));
        }

        /// <summary>
        /// The value is cast directly with no conversion, so it must already be a TValType, unlike
        /// with CastOrConvert.
        /// </summary>
        public static TValType GetProperty<TValType>(this object obj, string property) {
            return (TValType) obj.GetProperty(property);
        }

        /// <summary>
        /// Any exception from the walk, such as a missing property or a null intermediate value,
        /// becomes null, so a failure looks the same as a property that holds null.
        /// </summary>
        public static object GetPropertyOrNull(this object obj, string propName) {
            try {
                return obj.GetProperty(propName);
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Example: "Order.Customer.Name" reads Order, recurses with "Customer.Name" and returns
        /// the value of Name.
        /// </summary>
        public static object GetProperty(this object obj, string property) {
            if (String.IsNullOrEmpty(property))
                return obj;

            int index = property.IndexOf(".");
            if (index == -1) {
                return obj.GetSimpleProperty(property);
            }

            string first = property.Substring(0, index);
            object nextObj = obj.GetSimpleProperty(first);
            string other = property.Substring(index + 1);

            return nextObj.GetProperty(other);
        }
        #endregion

        /// <summary>
        /// Правит значение obj, т.о., чтобы оно было типа toType методами конвертации
        /// (TypeConverter объекта, которому соответствует toType,  или IConvertible.ToType)
        /// </summary>
        public static object CastOrConvert(this object obj, Type toType) {
            // The first step that applies wins: pass-through for null or an exact type match, bool
            // to Visibility (true gives Visible, false Collapsed), a TypeConverter on the target
            // type, then the enum, generic, ImageSource and IConvertible branches.
            if (obj == null)
                return obj;

            if (obj.GetType() == toType)
                return obj;

            if (toType == typeof (Visibility) && obj is bool)
                return ((bool) obj) ? Visibility.Visible : Visibility.Collapsed;

            // конвертируем используя возможности объекта (TypeConverter)
            var convertAttribute =
                toType.GetCustomAttributes(typeof (TypeConverterAttribute), true).LastOrDefault() as
                TypeConverterAttribute;
            // The last TypeConverterAttribute found, inherited ones included, is used; a new
            // converter is built on every call, and if it cannot take the source type the later
            // steps still run.
            if (convertAttribute != null) {
                Type converterType = Type.GetType(convertAttribute.ConverterTypeName);
                var converterConstructor = converterType.GetConstructor(Type.EmptyTypes);
                if (converterConstructor == null)
                    throw new NotImplementedException(
                        "Trying to convert the value by type converter, which has no default constructor: " +
                        converterType);
                var converterInstance = (TypeConverter)converterConstructor.Invoke(new object[0]);

                if (converterInstance.CanConvertFrom(obj.GetType()))
                    return converterInstance.ConvertFrom(obj);
            }

            if (toType.IsEnum) {
                try {
                    // Parsing is case-sensitive; a string Enum.Parse rejects becomes
                    // SomethingInvalidException, and the original message is lost.
                    return Enum.Parse(toType, obj.ToString(), false);
                }
                catch (ArgumentException) {
                    throw new SomethingInvalidException();
                }
            }
            else if (toType.IsGenericType) {
                // Only the first generic argument is checked, so a nullable enum target is parsed
                // straight into the enum.
                if (toType.GetGenericArguments()[0].IsEnum) {
                    try {
                        return Enum.Parse(toType.GetGenericArguments()[0], obj.ToString(), false);
                    }
                    catch (ArgumentException) {
                        throw new SomethingInvalidException();
                    }
                }
                else {
                    // Example: the string "42" with target int? is unwrapped to int and converted
                    // to 42; a generic target with a value that is not IConvertible gets the
                    // value's string form.
                    if (toType.GetGenericTypeDefinition() == typeof (Nullable<>)) {
                        toType = toType.GetGenericArguments()[0];
                    }
                    if (obj is IConvertible) {
                        return ((IConvertible) obj).ToType(toType, null);
                    }
                    return obj.ToString();
                }
            }
            else if (toType == typeof (ImageSource)) {
                return obj.ConvertToImageSource();
            }
            else {
                // A value that is not IConvertible is returned as it is, so the result may not be
                // of toType.
                if (obj is IConvertible) {
                    return ((IConvertible) obj).ToType(toType, null);
                }
                else {
                    return obj;
                }
            }
        }

        public static ImageSource ConvertToImageSource(this object value) {
            // Only a byte array of encoded image data is accepted.
            if (!(value is Byte[]))
                throw new InvalidCastException("Необходимо передать byte[]");

            Byte[] arr = (byte[]) value;

            var image = new BitmapImage();
            var ms = new MemoryStream(arr);
            image.SetSource(ms);
            return image;
        }

        public static string ToHHMMSS(this TimeSpan ts) {
            // Seconds are padded to two digits and minutes are not; with hours present, the
            // minutes part is padded to five characters. Example: 1 h 5 min 7 s gives "5:07", then
            // "05:07", then "1:05:07". Days are never shown.
            string val = String.Format("{0}:{1}", ts.Minutes, ts.Seconds.ToString().PadLeft(2, '0'));
            if (ts.Hours > 0)
                val = ts.Hours + ":" + val.PadLeft(5, '0');
            return val;
        }

        #region ObservableCollection расширения
        public static T[] ToArray2<T>(this ObservableCollection<T> source) {
            return source.ToArray();
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) {
            // Items keep the source's order in a new, separate collection.
            ObservableCollection<T> res = new ObservableCollection<T>();
            foreach (var item in source)
                res.Add(item);
            return res;
        }
        #endregion

    }
}
