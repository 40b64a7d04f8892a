using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ChartManager
{
    /// <summary>
    /// Gives a property its place in the property grid; lower numbers come first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int order;

        public PropertyOrderAttribute(int order)
        {
            this.order = order;
        }

        public int Order
        {
            get { return order; }
        }
    }

    /// <summary>
    /// Hands the property grid an object's properties ordered by their PropertyOrder numbers;
    /// properties without one come last, and equal numbers keep their declared order.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);

            List<PropertyDescriptor> ordered = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in properties)
            {
                ordered.Add(property);
            }

            // List.Sort is not stable, so the declared position breaks ties
            ordered.Sort(delegate(PropertyDescriptor a, PropertyDescriptor b)
            {
                int result = GetOrder(a).CompareTo(GetOrder(b));
                return result != 0 ? result : properties.IndexOf(a).CompareTo(properties.IndexOf(b));
            });

            string[] names = ordered.ConvertAll<string>(delegate(PropertyDescriptor property) { return property.Name; }).ToArray();

            return properties.Sort(names);
        }

        private static int GetOrder(PropertyDescriptor property)
        {
            PropertyOrderAttribute attribute = property.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
            return attribute != null ? attribute.Order : Int32.MaxValue;
        }
    }
}
