// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): reflection helpers.
using System;
using System.Reflection;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_Reflection
    {
        /// <summary>A new object of the same type with the values of the source's public read/write properties (a shallow copy).</summary>
        public static object CopyPropertyValues(object Source)
        {
            object copy = Activator.CreateInstance(Source.GetType());
            foreach (PropertyInfo property in Source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(copy, property.GetValue(Source));
            }
            return copy;
        }
    }
}
