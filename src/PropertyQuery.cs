using System;
using System.Linq;
using System.Reflection;

public static class PropertyQuery
{
    /// <summary>
    /// Retrieve the specified (nested) value from a property or field,
    /// Property/Field nesting is denoted by a '.' delimited string
    /// ex: FromObject.GetPropValue("Event.StartDate.Year")
    /// where obj is the object you want to parse.
    /// </summary>
    public static object GetPropValue(this object obj, string name)
    {
        // Each dot-separated part is looked up as a public field first, then as a public property.
        foreach (string part in name.Split('.')) {
            // A null anywhere along the path gives null instead of an exception.
            if (obj == null)
                return null;

            Type type = obj.GetType();
            FieldInfo field = type.GetField(part);

            if (field != null) {
                obj = field.GetValue(obj);
            }
            else {
                PropertyInfo info = type.GetProperty(part);
                if (info == null) {
                    // An unknown member name also gives null, so a misspelt path cannot be told
                    // apart from a null value.
                    return null;
                }

                obj = info.GetValue(obj, null);
            }
        }
        return obj;
    }

    /// <summary>
    /// Retrieves the specified property on the provided object,
    /// can pass nested properties, which are separated by '.' ex: "Event.StartDate"
    /// returns the value as a T
    /// where obj is the object you want to parse.
    /// </summary>
    public static T GetPropValue<T>(this object obj, string name)
    {
        // uses the above get property
        object retval = GetPropValue(obj, name);
        // A missing value gives default(T), which is 0 for float comparisons.
        if (retval == null)
            return default(T);

        // throws an InvalidCastException if not able to convert
        return (T)retval;
    }
}
