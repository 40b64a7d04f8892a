using System;
using System.ComponentModel;

namespace ChartManager
{
    /// <summary>
    /// Wraps a property descriptor and forwards everything except IsReadOnly.
    /// </summary>
    public sealed class DisablePropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor _descriptor;
        private Report             _report;

        /// <summary>
        /// base(baseDescriptor) copies the wrapped descriptor's name and attributes. That name is
        /// what IsReadOnly compares against.
        /// </summary>
        public DisablePropertyDescriptor(PropertyDescriptor baseDescriptor, Report report) :
            base(baseDescriptor)
        {
            if (baseDescriptor == null)
            {
                throw new ArgumentNullException("baseDescriptor");
            }

            _descriptor = baseDescriptor;

            // Store report so we can access controlling
            // Chart.AutoSymbolColour parameter

            _report = report;
        }

        public override bool CanResetValue(object component)
        {
            return _descriptor.CanResetValue(component);
        }

        public override System.Type ComponentType
        {
            get { return _descriptor.ComponentType; }
        }

        public override object GetValue(object component)
        {
            return (_descriptor.GetValue(component));
        }

        public override bool IsReadOnly
        {
            get
            {
                // If this is the chart line colour setting, and the
                // report reference isn't null, then enable or disable
                // the field using the report's auto line symbol colour
                // setting

                if (_report != null)
                {
                    // Names are compared exactly, so renaming either property silently stops it
                    // being disabled.
                    if (Name.Equals("ChartLineColour") ||
                            Name.Equals("ChartLineSymbol"))
                    {
                        // The flag is read on every access, so the grid greys these two fields out
                        // while ChartAutoSymbolColour is true. They become editable again on its
                        // next refresh after it turns false.
                        return (_report.ChartAutoSymbolColour);
                    }
                    else
                    {
                        return (_descriptor.IsReadOnly);
                    }
                }
                else
                {
                    // Without a report, nothing is disabled beyond the wrapped descriptor's own
                    // setting.
                    return (_descriptor.IsReadOnly);
                }
            }
        }

        public override System.Type PropertyType
        {
            get { return _descriptor.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            _descriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            _descriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _descriptor.ShouldSerializeValue(component);
        }
    }

    public sealed class DisableCustomTypeDescriptor : CustomTypeDescriptor
    {
        private Report _report;

        public DisableCustomTypeDescriptor(ICustomTypeDescriptor descriptor,
            Report report) : base(descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException("descriptor");
            }

            // Store report so we can access controlling
            // Chart.AutoSymbolColour parameter

            _report = report;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // The parameterless overload goes through the same wrapping, so no caller sees an
            // unwrapped descriptor.
            return (GetProperties(null));
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Every property the base returns is wrapped. The attribute filter is passed to the
            // base lookup unchanged.
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor pd in base.GetProperties(attributes))
            {
                result.Add(new DisablePropertyDescriptor(pd, _report));
            }

            return (result);
        }
    }

    // This class is required to access protected members
    // of the Report object associated with the PropertyGrid

    public sealed class ReportTypeDescriptionProvider : TypeDescriptionProvider
    {
        private TypeDescriptionProvider _baseProvider;

        public ReportTypeDescriptionProvider()
        {
            // Lookups are delegated to the provider that was current for Report when this object
            // was built.
            _baseProvider = TypeDescriptor.GetProvider(typeof(Report));
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // instance is null when only the type is described, giving a null report and nothing
            // disabled. A non-Report instance throws InvalidCastException.
            return (new DisableCustomTypeDescriptor(
                _baseProvider.GetTypeDescriptor(objectType),
                (Report)instance));
        }
    }
}
