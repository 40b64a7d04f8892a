/*
 * Holds the settings of one chart report and exposes them to both a Windows Forms property grid
 * and XmlSerializer through attributes on each property. The nested converters and editors plug
 * into the grid. AxisValueConverter fills the X and Y value drop-downs from a WorkspaceManager
 * lookup keyed by the axis type chosen on the same report. YesNoConverter shows booleans as
 * Yes/No. SymbolEditor paints a ZedGraph symbol preview, and PositionEditor opens a drop-down
 * position picker. Colour properties are excluded from XML and saved through hidden string twins,
 * while the copy constructor and HasSourceChanged walk the public properties by reflection.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using ChartManager.Controls;

namespace ChartManager
{
    /// <summary>
    /// These type-level attributes register a description provider and a type converter for Report,
    /// which the component model consults when the property grid asks for this type's properties.
    /// </summary>
    [TypeDescriptionProviderAttribute(typeof(ReportTypeDescriptionProvider))]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public class Report
    {
        /// <summary>
        /// Gives XAxisValue and YAxisValue a closed drop-down list whose contents depend on the
        /// axis type currently set on the same Report instance, so changing XAxisType changes the
        /// list offered the next time the drop-down opens.
        /// </summary>
        internal class AxisValueConverter : StringConverter
        {
            /// <summary>
            /// Returning true makes the grid show a drop-down button instead of a plain text box.
            /// </summary>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Exclusive values make the drop-down a fixed list, so the user can only pick an
            /// offered value and cannot type free text.
            /// </summary>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// context.Instance is cast straight to Report, so this converter only works on
            /// properties of a single Report object.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // A new WorkspaceManager is created on every call, and the list is not cached, so
                // each opening of the drop-down queries it again.
                WorkspaceManager workspace = new WorkspaceManager();

                // The axis is chosen from the first letter of the property name: "XAxisValue"
                // starts with 'X' and uses XAxisType, while "YAxisValue", or any other name, falls
                // through to YAxisType.
                if (context.PropertyDescriptor.Name[0] == 'X')
                {
                    return new TypeConverter.StandardValuesCollection(workspace.GetValuesOfType(((Report)context.Instance).XAxisType));
                }
                else
                {
                    return new TypeConverter.StandardValuesCollection(workspace.GetValuesOfType(((Report)context.Instance).YAxisType));
                }
            }
        }

        /// <summary>
        /// Shows bool properties as "Yes" or "No" in the grid and parses typed text back
        /// case-insensitively, for example "YES" becomes true and "no" becomes false.
        /// </summary>
        internal class YesNoConverter : TypeConverter
        {
            /// <summary>
            /// Accepting string as a source lets the grid turn the text the user typed or picked
            /// back into a bool.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Only string input is handled here; any other type goes to the base TypeConverter.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                if ((value != null) && (value.GetType() == typeof(string)))
                {
                    // Lower-casing first is what makes "Yes", "YES" and "yes" all match.
                    string text = (value as string).ToLower();
                    if (text.Equals("yes"))
                    {
                        return true;
                    }
                    if (text.Equals("no"))
                    {
                        return false;
                    }
                    // Any other text, including an empty string, throws, and the grid reports the
                    // message to the user and keeps the old value.
                    throw new NotSupportedException("Values must be \"Yes\" or \"No\"");
                }

                return base.ConvertFrom(context, culture, value);
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    // The value is unboxed as bool, so this converter is only meant for bool
                    // properties.
                    if (!(bool)value)
                    {
                        return "No";
                    }
                    return "Yes";
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// The grid renders these two values through ConvertTo, so the drop-down shows "Yes"
            /// then "No".
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(new bool[] { true, false });
            }
        }

        /// <summary>
        /// Makes a property's text read-only in the grid while ChartAutoSymbolColour is on:
        /// CanConvertFrom returns false for every source type in that case and true for every
        /// source type otherwise. All other conversion behaviour is inherited from TypeConverter.
        /// </summary>
        internal class DisableConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                // The instance is cast with as, so the property must belong to a single Report for
                // this check to work.
                if ((context.Instance as Report).ChartAutoSymbolColour)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Paints a small preview of a ZedGraph symbol next to the value in the property grid.
        /// </summary>
        internal class SymbolEditor : UITypeEditor
        {
            /// <summary>
            /// Returning true makes the grid reserve a small box beside the value and call
            /// PaintValue for it.
            /// </summary>
            public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// The value's text is parsed back into a ZedGraph.SymbolType by name, so it must be a
            /// valid member name of that enum or Enum.Parse throws. The symbol is drawn in gray,
            /// centred in the paint box (for Bounds X 2 and Width 20 the centre x is 2 + 10 = 12),
            /// at scale 1 on a throwaway GraphPane.
            /// </summary>
            public override void PaintValue(PaintValueEventArgs pe)
            {
                if (pe != null)
                {
                    //Create a symbol using the symbol value and a colour
                    ZedGraph.Symbol sym = new ZedGraph.Symbol((ZedGraph.SymbolType)Enum.Parse(typeof(ZedGraph.SymbolType), pe.Value.ToString()), Color.Gray);
                    //Draw a preview symbol
                    sym.DrawSymbol(pe.Graphics, new ZedGraph.GraphPane(), pe.Bounds.X + (pe.Bounds.Width / 2), pe.Bounds.Y + (pe.Bounds.Height / 2), 1, false, null);
                }
            }
        }

        /// <summary>
        /// Edits a Positions value through a drop-down PositionEditorControl. A click on the
        /// control closes the drop-down, and the control's Position is then returned as the new
        /// value.
        /// </summary>
        internal class PositionEditor : UITypeEditor
        {
            /// <summary>
            /// Kept in a field rather than a local so control_OnPositionClick can close the
            /// drop-down that EditValue opened.
            /// </summary>
            private System.Windows.Forms.Design.IWindowsFormsEditorService editorService;
            /// <summary>
            /// One control is created per editor instance and reused for every edit, which is why
            /// the click handler must not be attached twice.
            /// </summary>
            private PositionEditorControl control = new PositionEditorControl();

            /// <summary>
            /// DropDown style makes the grid show an arrow button that calls EditValue.
            /// </summary>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (provider != null)
                {
                    editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                }

                // Without an editor service the incoming value is returned unchanged.
                if (editorService != null)
                {
                    // The control serves every edit, so the handler is added only once
                    control.OnPositionClick -= new ButtonEventHandler(control_OnPositionClick);
                    control.OnPositionClick += new ButtonEventHandler(control_OnPositionClick);
                    // Seeding the control with the current value means the picker opens showing
                    // the existing position.
                    control.Position = (Positions)value;
                    // DropDownControl blocks until the drop-down closes, either by a position
                    // click or by the user clicking away, so the next line reads the final choice.
                    editorService.DropDownControl(control);

                    // The control's Position is read back even when the drop-down was dismissed
                    // without a click, so it then returns the seeded value unchanged.
                    value = control.Position;                    
                }

                return value;
            }

            /// <summary>
            /// Raised by the control's OnPositionClick; closing the drop-down lets the blocked
            /// DropDownControl call in EditValue return.
            /// </summary>
            public void control_OnPositionClick()
            {
                editorService.CloseDropDown();
            }
        }

        // constants
        #region Constants

        private const string defaultReportName = "Default Report";
        /// <summary>
        /// Each constant is used twice, as the field initializer and as the property's DefaultValue
        /// attribute. The grid shows values that differ from the default in bold, and XmlSerializer
        /// leaves out elements equal to the default. Changing one constant moves both together.
        /// </summary>
        private const bool defaultChartPerPage = false;
        private const string defaultChartTitle = "The Chart Title";
        private const bool defaultChartAutoSymbolColour = false;
        private const bool defaultStatisticsMean = false;
        private const bool defaultStatistics2SD = false;
        private const bool defaultStatistics3SD = false;
        private const bool defaultStatisticsMaximum = false;
        private const bool defaultStatisticsMinimum = false;
        private const bool defaultStatisticsCV = false;
        private const bool defaultStatisticsRSD = false;
        private const Positions defaultStatisticsPosition = Positions.TopRight;
        private const NumberFormats defaultStatisticsFormat = NumberFormats.DecimalPlaces;
        /// <summary>
        /// Counts decimal places or significant figures depending on StatisticsFormat; the 0 to 8
        /// range in the property description is not checked by the setter.
        /// </summary>
        private const uint defaultStatisticsPlaces = 4;
        private const string defaultXAxisName = "Sample";
        private const QLDItem.Types defaultXAxisType = QLDItem.Types.Sample;
        private const string defaultXAxisValue = "name";
        private const string defaultYAxisName = "Calculated Concentration";
        private const QLDItem.Types defaultYAxisType = QLDItem.Types.Compound;
        private const string defaultYAxisValue = "analconc";
        /// <summary>
        /// The 0 to 4 range given in the YAxisDP description is likewise not checked by the setter.
        /// </summary>
        private const uint defaultYAxisDP = 2;
        private const AxisScaleTypes defaultYAxisScale = AxisScaleTypes.Absolute;
        private const AxisGroupingTypes defaultYAxisGrouping = AxisGroupingTypes.Separate;
        /// <summary>
        /// Both Y limits default to 0.0, which the property descriptions describe as the value for
        /// an automatically chosen range.
        /// </summary>
        private const double defaultYAxisUpperLimit = 0.0;
        private const double defaultYAxisLowerLimit = 0.0;
        private const double defaultConstantValue = 0.0;
        private const double defaultConstantUpperValue = 0.0;
        private const double defaultConstantLowerValue = 0.0;
        private const DataCompoundPeakTypes defaultDataCompoundPeakType = DataCompoundPeakTypes.Peak;

        #endregion

        // enumerations
        #region Enumerations

        // Position

        public enum Positions
        {
            /// <summary>
            /// Eight places around the chart with no centre entry; XmlSerializer writes enum values
            /// by member name, so renaming a member stops saved reports from loading while
            /// reordering members does not.
            /// </summary>
            TopLeft, TopMiddle, TopRight,
            MiddleLeft, MiddleRight,
            BottomLeft, BottomMiddle, BottomRight
        }

        // Number Format

        public enum NumberFormats
        {
            /// <summary>
            /// Tells how StatisticsPlaces is read: as a count of decimal places or of significant
            /// figures.
            /// </summary>
            DecimalPlaces,
            SignificantFigures
        }

        // Axis Grouping Types

        public enum AxisGroupingTypes
        {
            /// <summary>
            /// Combined puts groups of values on one chart, and Separate gives each group its own
            /// chart, as the YAxisGrouping description states.
            /// </summary>
            Combined,
            Separate
        }

        // Y Axis Scale Types

        public enum AxisScaleTypes
        {
            /// <summary>
            /// Chooses how the Y axis is scaled; saved by name like every enum here.
            /// </summary>
            Absolute,
            Relative,
            Logarithmic
        }

        // Data Compound Peak Types

        public enum DataCompoundPeakTypes
        {
            /// <summary>
            /// Chooses the main peak or one of four confirmation ion peaks as the compound's data
            /// source.
            /// </summary>
            Peak,
            ConfirmationIonPeak1,
            ConfirmationIonPeak2,
            ConfirmationIonPeak3,
            ConfirmationIonPeak4
        }
        #endregion

        // attributes
        #region Attributes

        // General

        private string name = defaultReportName;
        /// <summary>
        /// Every field starts at its default so that a new Report, and any XML element left out on
        /// save, both yield the default value.
        /// </summary>
        private bool chartPerPage = defaultChartPerPage;

        // Chart

        private string chartTitle = defaultChartTitle;
        private bool chartAutoSymbolColour = defaultChartAutoSymbolColour;
        /// <summary>
        /// Colours have no constants, so each initial colour must be kept in step by hand with the
        /// DefaultValue attributes on both the Color property and its Text twin, for example
        /// Color.Blue here with "Blue" there.
        /// </summary>
        private Color chartLineColour = Color.Blue;
        /// <summary>
        /// ZedGraph.SymbolType is saved by enum member name like the other enums.
        /// </summary>
        private ZedGraph.SymbolType chartLineSymbol = ZedGraph.SymbolType.Circle;
        private Color chartOutlierColour = Color.Red;

        // Statistics

        private bool statisticsMean = defaultStatisticsMean;
        private bool statistics2SD = defaultStatistics2SD;
        private Color statistics2SDColour = Color.LightGreen;
        private bool statistics3SD = defaultStatistics3SD;
        private Color statistics3SDColour = Color.PaleGreen;
        private bool statisticsMaximum = defaultStatisticsMaximum;
        private bool statisticsMinimum = defaultStatisticsMinimum;
        private bool statisticsCV = defaultStatisticsCV;
        private bool statisticsRSD = defaultStatisticsRSD;
        private Positions statisticsPosition = defaultStatisticsPosition;
        private NumberFormats statisticsFormat = defaultStatisticsFormat;
        private uint statisticsPlaces = defaultStatisticsPlaces;

        // X Axis

        private string xAxisName = defaultXAxisName;
        private QLDItem.Types xAxisType = defaultXAxisType;
        private string xAxisValue = defaultXAxisValue;

        // Y Axis

        private string yAxisName = defaultYAxisName;
        private QLDItem.Types yAxisType = defaultYAxisType;
        private string yAxisValue = defaultYAxisValue;
        private uint yAxisDP = defaultYAxisDP;
        private AxisScaleTypes yAxisScale = defaultYAxisScale;
        private AxisGroupingTypes yAxisGrouping = defaultYAxisGrouping;
        private double yAxisUpperLimit = defaultYAxisUpperLimit;
        private double yAxisLowerLimit = defaultYAxisLowerLimit;

        // Constant

        private double constantValue = defaultConstantValue;
        private Color constantLineColour = Color.Red;
        private double constantUpperValue = defaultConstantUpperValue;
        private double constantLowerValue = defaultConstantLowerValue;
        private Color constantRangeColour = Color.LightBlue;

        // Data

        private DataCompoundPeakTypes dataCompoundPeakType = defaultDataCompoundPeakType;

        // internal

        private bool selected = false;

        #endregion

        // constructor
        #region Constructor

        public Report()
        {
        }

        /// <summary>
        /// Copies a report by reading every public property of the source and writing it to the new
        /// object, so newly added properties are included with no change here. Each public property
        /// must have both a public getter and a public setter, or InvokeMember throws. A null
        /// source leaves all defaults in place. Each Color property and its Text twin both set the
        /// same field, so whichever is written last decides the stored colour.
        /// </summary>
        public Report(Report report)
        {
            if (report != null)
            {
                Type reportType = this.GetType();
                System.Reflection.PropertyInfo[] properties = reportType.GetProperties();
                object value;

                foreach (System.Reflection.PropertyInfo property in properties)
                {
                    // Values are read through the source's own runtime type, matched by property
                    // name only.
                    value = report.GetType().InvokeMember(property.Name, System.Reflection.BindingFlags.GetProperty, null, report, null);
                    reportType.InvokeMember(property.Name, System.Reflection.BindingFlags.SetProperty, null, this, new object[] { value });
                }
            }
        }
        #endregion

        // methods
        #region Methods

        public bool HasSourceChanged(Report report)
        {
            // Reports whether anything that decides which data a chart draws differs from another
            // report. Only the axis types and values and the peak type are compared, so edits to
            // titles, colours or statistics return false.
            bool result = false;

            // A null report counts as unchanged and gives false.
            if (report != null)
            {
                // Properties are matched by substring search in this string, so a property whose
                // name appears anywhere inside it, such as one called "AxisType", would also be
                // compared.
                string criticalProperties = "XAxisType,XAxisValue,YAxisType,YAxisValue,DataCompoundPeakType";
                Type reportType = this.GetType();
                System.Reflection.PropertyInfo[] properties = reportType.GetProperties();
                object valueA, valueB;

                foreach (System.Reflection.PropertyInfo property in properties)
                {
                    if (criticalProperties.Contains(property.Name))
                    {
                        valueA = GetType().InvokeMember(property.Name, System.Reflection.BindingFlags.GetProperty, null, this, null);
                        valueB = report.GetType().InvokeMember(property.Name, System.Reflection.BindingFlags.GetProperty, null, report, null);

                        // Values are compared by their text, so enums compare by member name: an
                        // XAxisType of Sample against Compound gives "Sample" versus "Compound"
                        // and returns true at once, while the loop stops at the first difference.
                        if (!valueA.ToString().Equals(valueB.ToString()))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Serializes this report to an XML string. The runtime type is used, so a derived report
        /// serializes as itself. Properties equal to their DefaultValue are left out, and colours
        /// go out through their Text twins.
        /// </summary>
        public string ToXml()
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            StringBuilder builder = new StringBuilder();

            // The output goes through a StringWriter, so the XML declaration names utf-16.
            // Disposing the writer flushes it into the builder before ToString is called.
            using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(builder)))
            {
                serializer.Serialize(writer, this);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Rebuilds a Report from XML written by ToXml. Elements that are missing, including those
        /// left out because they held default values, keep the field initializers' defaults.
        /// Malformed XML makes Deserialize throw InvalidOperationException.
        /// </summary>
        public static Report FromXml(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Report));
            XmlReader reader = XmlReader.Create(new StringReader(xml));

            return serializer.Deserialize(reader) as Report;
        }
        #endregion

        // properties
        #region Properties

        // General

        [DisplayName("Name")]
        [DefaultValue(defaultReportName)]
        [XmlElement("ReportName")]
        [PropertyOrder(1)]
        [Category("Report")]
        [Description("The name of the report.")]
        public string Name
        {
            // Saved under the element name "ReportName" rather than the property name, so both
            // names must be kept to load existing reports.
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Shown as Yes/No through YesNoConverter, like every bool setting in the grid.
        /// </summary>
        [XmlElement("ChartPerPage")]
        [DisplayName("Chart Per Page")]
        [Description("Display each chart on a separate page.")]
        [DefaultValue(defaultChartPerPage)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [Category("Report")]
        [PropertyOrder(2)]
        public bool ChartPerPage
        {
            get
            {
                return this.chartPerPage;
            }
            set
            {
                this.chartPerPage = value;
            }
        }

        // Chart

        [DefaultValue(defaultChartTitle)]
        [Category("Chart")]
        [XmlElement("ChartTitle")]
        [PropertyOrder(10)]
        [DisplayName("Title")]
        [Description("The title of the chart.")]
        public string ChartTitle
        {
            get
            {
                return this.chartTitle;
            }
            set
            {
                this.chartTitle = value;
            }
        }

        /// <summary>
        /// When this is on, DisableConverter makes the text of any property that uses it read-only
        /// in the grid.
        /// </summary>
        [XmlElement("ChartAutoSymbolColour")]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [Category("Chart")]
        [PropertyOrder(11)]
        [DisplayName("Automatic Symbol and Colour")]
        [Description("Automatically choose the data line colour and data point symbol.")]
        [DefaultValue(defaultChartAutoSymbolColour)]
        public bool ChartAutoSymbolColour
        {
            get
            {
                return this.chartAutoSymbolColour;
            }
            set
            {
                this.chartAutoSymbolColour = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the Color struct out of the XML; ChartLineColourText below carries it
        /// instead.
        /// </summary>
        [PropertyOrder(12)]
        [DefaultValue(typeof(Color), "Blue")]
        [XmlIgnore]
        [ReadOnly(false)]
        [Category("Chart")]
        [DisplayName("Line Colour")]
        [Description("Display the data line in this colour.")]
        public Color ChartLineColour
        {
            get
            {
                return this.chartLineColour;
            }
            set
            {
                this.chartLineColour = value;
            }
        }

        /// <summary>
        /// Hidden from the grid and used only for XML. ColorTranslator.ToHtml writes a named colour
        /// by its name, so the default comes out as "Blue", matching DefaultValue and so left out
        /// of the file. Other colours are written in #RRGGBB form, and FromHtml reads either form
        /// back.
        /// </summary>
        [XmlElement("ChartLineColour")]
        [DefaultValue("Blue")]
        [Browsable(false)]
        public string ChartLineColourText
        {
            get
            {
                return ColorTranslator.ToHtml(this.ChartLineColour);
            }
            set
            {
                this.ChartLineColour = ColorTranslator.FromHtml(value);
            }
        }

        /// <summary>
        /// SymbolEditor draws a preview of the chosen symbol next to the value.
        /// </summary>
        [Editor(typeof(Report.SymbolEditor), typeof(UITypeEditor))]
        [XmlElement("ChartLineSymbol")]
        [PropertyOrder(13)]
        [DisplayName("Line Symbol")]
        [Description("Display the data points with this symbol.")]
        [DefaultValue(typeof(ZedGraph.SymbolType), "Circle")]
        [Category("Chart")]
        [ReadOnly(false)]
        public ZedGraph.SymbolType ChartLineSymbol
        {
            get
            {
                return this.chartLineSymbol;
            }
            set
            {
                this.chartLineSymbol = value;
            }
        }

        /// <summary>
        /// Excluded from XML like the other Color properties; ChartOutlierColourText saves it.
        /// </summary>
        [Category("Chart")]
        [DefaultValue(typeof(Color), "Red")]
        [XmlIgnore]
        [PropertyOrder(14)]
        [DisplayName("Outlier Colour")]
        [Description("Display the points that lie outside of 3 standard deviations of the mean in this colour.")]
        public Color ChartOutlierColour
        {
            get
            {
                return this.chartOutlierColour;
            }
            set
            {
                this.chartOutlierColour = value;
            }
        }

        /// <summary>
        /// Same text round trip as ChartLineColourText; "Red" must match the field's initial
        /// Color.Red for the default to be left out of the file.
        /// </summary>
        [XmlElement("ChartOutlierColour")]
        [Browsable(false)]
        [DefaultValue("Red")]
        public string ChartOutlierColourText
        {
            get
            {
                return ColorTranslator.ToHtml(this.ChartOutlierColour);
            }
            set
            {
                this.ChartOutlierColour = ColorTranslator.FromHtml(value);
            }
        }

        // Statistics

        [XmlElement("StatisticsMean")]
        [Category("Statistics")]
        [PropertyOrder(20)]
        [DisplayName("Mean")]
        [Description("Display the mean of the data on the chart.")]
        [DefaultValue(defaultStatisticsMean)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        public bool StatisticsMean
        {
            get
            {
                return this.statisticsMean;
            }
            set
            {
                this.statisticsMean = value;
            }
        }

        /// <summary>
        /// Turns the 2 standard deviation band on or off; its fill colour is the next property.
        /// </summary>
        [PropertyOrder(21)]
        [Category("Statistics")]
        [DisplayName("2 Standard Deviations")]
        [Description("Display 2 standard deviations of the mean of the data on the chart.")]
        [DefaultValue(defaultStatistics2SD)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [XmlElement("Statistics2SD")]
        public bool Statistics2SD
        {
            get
            {
                return this.statistics2SD;
            }
            set
            {
                this.statistics2SD = value;
            }
        }

        [Category("Statistics")]
        [Description("Display the 2 standard deviations area in this colour.")]
        [PropertyOrder(22)]
        [DisplayName("2 Standard Deviations Colour")]
        [XmlIgnore]
        [DefaultValue(typeof(Color), "LightGreen")]
        public Color Statistics2SDColour
        {
            get
            {
                return this.statistics2SDColour;
            }
            set
            {
                this.statistics2SDColour = value;
            }
        }

        /// <summary>
        /// XML-only twin of Statistics2SDColour; "LightGreen" must match the field's initial
        /// colour.
        /// </summary>
        [XmlElement("Statistics2SDColour")]
        [Browsable(false)]
        [DefaultValue("LightGreen")]
        public string Statistics2SDColourText
        {
            get
            {
                return ColorTranslator.ToHtml(this.Statistics2SDColour);
            }
            set
            {
                this.Statistics2SDColour = ColorTranslator.FromHtml(value);
            }
        }

        [Category("Statistics")]
        [DisplayName("3 Standard Deviations")]
        [Description("Display 3 standard deviations of the mean of the data on the chart.")]
        [DefaultValue(defaultStatistics3SD)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [XmlElement("Statistics3SD")]
        [PropertyOrder(23)]
        public bool Statistics3SD
        {
            get
            {
                return this.statistics3SD;
            }
            set
            {
                this.statistics3SD = value;
            }
        }

        [PropertyOrder(24)]
        [Category("Statistics")]
        [DisplayName("3 Standard Deviations Colour")]
        [XmlIgnore]
        [Description("Display the 3 standard deviations area in this colour.")]
        [DefaultValue(typeof(Color), "PaleGreen")]
        public Color Statistics3SDColour
        {
            get
            {
                return this.statistics3SDColour;
            }
            set
            {
                this.statistics3SDColour = value;
            }
        }

        /// <summary>
        /// XML-only twin of Statistics3SDColour; "PaleGreen" must match the field's initial colour.
        /// </summary>
        [XmlElement("Statistics3SDColour")]
        [DefaultValue("PaleGreen")]
        [Browsable(false)]
        public string Statistics3SDColourText
        {
            get
            {
                return ColorTranslator.ToHtml(this.Statistics3SDColour);
            }
            set
            {
                this.Statistics3SDColour = ColorTranslator.FromHtml(value);
            }
        }

        [XmlElement("StatisticsMaximum")]
        [DisplayName("Maximum")]
        [Description("Display the maximum value of the data on the chart.")]
        [Category("Statistics")]
        [PropertyOrder(25)]
        [DefaultValue(defaultStatisticsMaximum)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        public bool StatisticsMaximum
        {
            get
            {
                return this.statisticsMaximum;
            }
            set
            {
                this.statisticsMaximum = value;
            }
        }

        [XmlElement("StatisticsMinimum")]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [Category("Statistics")]
        [PropertyOrder(26)]
        [DisplayName("Minimum")]
        [Description("Display the minimum value of the data on the chart.")]
        [DefaultValue(defaultStatisticsMinimum)]
        public bool StatisticsMinimum
        {
            get
            {
                return this.statisticsMinimum;
            }
            set
            {
                this.statisticsMinimum = value;
            }
        }

        [DisplayName("Coefficient of Variation")]
        [Description("Display the coefficient of variation of the data on the chart.")]
        [DefaultValue(defaultStatisticsCV)]
        [PropertyOrder(27)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [XmlElement("StatisticsCV")]
        [Category("Statistics")]
        public bool StatisticsCV
        {
            get
            {
                return this.statisticsCV;
            }
            set
            {
                this.statisticsCV = value;
            }
        }

        [XmlElement("StatisticsRSD")]
        [DisplayName("Relative Standard Deviation")]
        [Description("Display the relative standard deviation of the data on the chart.")]
        [DefaultValue(defaultStatisticsRSD)]
        [TypeConverter(typeof(Report.YesNoConverter))]
        [Category("Statistics")]
        [PropertyOrder(28)]
        public bool StatisticsRSD
        {
            get
            {
                return this.statisticsRSD;
            }
            set
            {
                this.statisticsRSD = value;
            }
        }

        /// <summary>
        /// PositionEditor supplies the drop-down position picker for this value.
        /// </summary>
        [DisplayName("Position")]
        [XmlElement("StatisticsPosition")]
        [PropertyOrder(30)]
        [Category("Statistics")]
        [Description("The location, relative to the chart, where the statistics will be displayed.")]
        [DefaultValue(defaultStatisticsPosition)]
        [Editor(typeof(Report.PositionEditor), typeof(UITypeEditor))]
        public Report.Positions StatisticsPosition
        {
            get
            {
                return this.statisticsPosition;
            }
            set
            {
                this.statisticsPosition = value;
            }
        }

        [Description("The location, relative to the chart, where the statistics will be displayed.")]
        [DisplayName("Number Format")]
        [DefaultValue(defaultStatisticsFormat)]
        [XmlElement("StatisticsFormat")]
        [Category("Statistics")]
        [PropertyOrder(31)]
        public Report.NumberFormats StatisticsFormat
        {
            get
            {
                return this.statisticsFormat;
            }
            set
            {
                this.statisticsFormat = value;
            }
        }

        /// <summary>
        /// UInt32Converter rejects negative or non-numeric text typed in the grid before the setter
        /// runs.
        /// </summary>
        [PropertyOrder(32)]
        [DefaultValue(defaultStatisticsPlaces)]
        [Category("Statistics")]
        [TypeConverter(typeof(UInt32Converter))]
        [DisplayName("Decimal Places or Significant Figures")]
        [Description("The number of decimal places or significant figures for the statistical values.\nThe value must be an integer between 0 and 8, inclusive.")]
        [XmlElement("StatisticsPlaces")]
        public uint StatisticsPlaces
        {
            get
            {
                return this.statisticsPlaces;
            }
            // The setter stores any uint with no range check.
            set
            {
                this.statisticsPlaces = value;
            }
        }

        // X Axis

        [Description("The name of the X axis on the chart.")]
        [PropertyOrder(40)]
        [Category("X Axis")]
        [DefaultValue(defaultXAxisName)]
        [XmlElement("XAxisName")]
        [DisplayName("Name")]
        public string XAxisName
        {
            get
            {
                return this.xAxisName;
            }
            set
            {
                this.xAxisName = value;
            }
        }

        /// <summary>
        /// The list AxisValueConverter offers for XAxisValue depends on this type.
        /// </summary>
        [Description("The X axis type, select a type from the list.")]
        [DefaultValue(defaultXAxisType)]
        [XmlElement("XAxisType")]
        [PropertyOrder(41)]
        [DisplayName("Type")]
        [Category("X Axis")]
        public QLDItem.Types XAxisType
        {
            get
            {
                return this.xAxisType;
            }
            // Setting a new type leaves XAxisValue as it was, even if that value is no longer on
            // the list for the new type.
            set
            {
                this.xAxisType = value;
            }
        }

        /// <summary>
        /// AxisValueConverter makes this a fixed drop-down chosen by XAxisType; together with the
        /// axis types and YAxisValue it is one of the properties HasSourceChanged compares.
        /// </summary>
        [XmlElement("XAxisValue")]
        [TypeConverter(typeof(Report.AxisValueConverter))]
        [DefaultValue(defaultXAxisValue)]
        [Category("X Axis")]
        [PropertyOrder(42)]
        [DisplayName("Value")]
        [Description("The X axis value, select a value from the list.")]
        public string XAxisValue
        {
            get
            {
                return this.xAxisValue;
            }
            set
            {
                this.xAxisValue = value;
            }
        }

        // Y Axis

        [Category("Y Axis")]
        [XmlElement("YAxisName")]
        [PropertyOrder(50)]
        [DisplayName("Name")]
        [Description("The name of the Y axis on the chart.")]
        [DefaultValue(defaultYAxisName)]
        public string YAxisName
        {
            get
            {
                return this.yAxisName;
            }
            set
            {
                this.yAxisName = value;
            }
        }

        [Description("The Y axis type, select a type from the list.")]
        [DisplayName("Type")]
        [XmlElement("YAxisType")]
        [DefaultValue(defaultYAxisType)]
        [PropertyOrder(51)]
        [Category("Y Axis")]
        public QLDItem.Types YAxisType
        {
            get
            {
                return this.yAxisType;
            }
            // As with XAxisType, changing this leaves YAxisValue unchanged.
            set
            {
                this.yAxisType = value;
            }
        }

        /// <summary>
        /// Filled from the list for YAxisType because the property name does not start with 'X'.
        /// </summary>
        [Category("Y Axis")]
        [PropertyOrder(52)]
        [XmlElement("YAxisValue")]
        [DisplayName("Value")]
        [Description("The Y axis value, select a value from the list.")]
        [DefaultValue(defaultYAxisValue)]
        [TypeConverter(typeof(Report.AxisValueConverter))]
        public string YAxisValue
        {
            get
            {
                return this.yAxisValue;
            }
            set
            {
                this.yAxisValue = value;
            }
        }

        [Category("Y Axis")]
        [XmlElement("YAxisDP")]
        [PropertyOrder(53)]
        [DisplayName("Decimal Places")]
        [Description("The number of decimal places for Y axis values.\nThe value must be an integer between 0 and 4, inclusive.")]
        [DefaultValue(defaultYAxisDP)]
        [TypeConverter(typeof(UInt32Converter))]
        public uint YAxisDP
        {
            get
            {
                return this.yAxisDP;
            }
            // Any uint is stored, whatever the range stated in the description.
            set
            {
                this.yAxisDP = value;
            }
        }

        [PropertyOrder(54)]
        [DisplayName("Scale")]
        [DefaultValue(defaultYAxisScale)]
        [XmlElement("YAxisScale")]
        [Description("The type of the Y axis scale, select a type from the list.")]
        [Category("Y Axis")]
        public Report.AxisScaleTypes YAxisScale
        {
            get
            {
                return this.yAxisScale;
            }
            set
            {
                this.yAxisScale = value;
            }
        }

        [DisplayName("Grouping")]
        [Description("Display groups of values on the same chart or on separate charts.")]
        [DefaultValue(defaultYAxisGrouping)]
        [XmlElement("YAxisGrouping")]
        [PropertyOrder(55)]
        [Category("Y Axis")]
        public AxisGroupingTypes YAxisGrouping
        {
            get
            {
                return this.yAxisGrouping;
            }
            set
            {
                this.yAxisGrouping = value;
            }
        }

        /// <summary>
        /// DoubleConverter parses the typed text into a double for the grid.
        /// </summary>
        [TypeConverter(typeof(DoubleConverter))]
        [XmlElement("YAxisUpperLimit")]
        [PropertyOrder(56)]
        [DisplayName("Range Upper Limit")]
        [Description("The upper limit of the Y axis display range.\nThe upper limit of the range will be automatically set if this value is zero.")]
        [DefaultValue(defaultYAxisUpperLimit)]
        [Category("Y Axis")]
        public double YAxisUpperLimit
        {
            get
            {
                return this.yAxisUpperLimit;
            }
            // Stored as given; no check keeps the upper limit above YAxisLowerLimit.
            set
            {
                this.yAxisUpperLimit = value;
            }
        }

        [Description("The lower limit of the Y axis display range.\nThe lower limit of the range will be automatically set if this value is zero.")]
        [DisplayName("Range Lower Limit")]
        [TypeConverter(typeof(DoubleConverter))]
        [XmlElement("YAxisLowerLimit")]
        [DefaultValue(defaultYAxisLowerLimit)]
        [Category("Y Axis")]
        [PropertyOrder(57)]
        public double YAxisLowerLimit
        {
            get
            {
                return this.yAxisLowerLimit;
            }
            set
            {
                this.yAxisLowerLimit = value;
            }
        }

        // Constant

        [Description("The value of the constant.")]
        [DefaultValue(defaultConstantValue)]
        [TypeConverter(typeof(DoubleConverter))]
        [XmlElement("ConstantValue")]
        [PropertyOrder(60)]
        [DisplayName("Value")]
        [Category("Constant")]
        public double ConstantValue
        {
            get
            {
                return this.constantValue;
            }
            // Stored as given, with no check against ConstantUpperValue or ConstantLowerValue.
            set
            {
                this.constantValue = value;
            }
        }

        [XmlIgnore]
        [DefaultValue(typeof(Color), "Red")]
        [Category("Constant")]
        [PropertyOrder(61)]
        [DisplayName("Value Colour")]
        [Description("Display the constant line in this colour.")]
        public Color ConstantLineColour
        {
            get
            {
                return this.constantLineColour;
            }
            set
            {
                this.constantLineColour = value;
            }
        }

        /// <summary>
        /// XML-only twin of ConstantLineColour; "Red" must match the field's initial colour.
        /// </summary>
        [DefaultValue("Red")]
        [XmlElement("ConstantLineColour")]
        [Browsable(false)]
        public string ConstantLineColourText
        {
            get
            {
                return ColorTranslator.ToHtml(this.ConstantLineColour);
            }
            set
            {
                this.ConstantLineColour = ColorTranslator.FromHtml(value);
            }
        }

        [TypeConverter(typeof(DoubleConverter))]
        [PropertyOrder(62)]
        [DisplayName("Range Upper Value")]
        [Description("The upper limit of the constant value range.")]
        [DefaultValue(defaultConstantUpperValue)]
        [Category("Constant")]
        [XmlElement("ConstantUpperValue")]
        public double ConstantUpperValue
        {
            get
            {
                return this.constantUpperValue;
            }
            // No check keeps this above ConstantLowerValue.
            set
            {
                this.constantUpperValue = value;
            }
        }

        [Category("Constant")]
        [PropertyOrder(63)]
        [DisplayName("Range Lower Value")]
        [Description("The lower limit of the constant value range.")]
        [DefaultValue(defaultConstantLowerValue)]
        [TypeConverter(typeof(DoubleConverter))]
        [XmlElement("ConstantLowerValue")]
        public double ConstantLowerValue
        {
            get
            {
                return this.constantLowerValue;
            }
            set
            {
                this.constantLowerValue = value;
            }
        }

        [Category("Constant")]
        [XmlIgnore]
        [Description("Display the constant range area in this colour.")]
        [DefaultValue(typeof(Color), "LightBlue")]
        [DisplayName("Range Colour")]
        [PropertyOrder(64)]
        public Color ConstantRangeColour
        {
            get
            {
                return this.constantRangeColour;
            }
            set
            {
                this.constantRangeColour = value;
            }
        }

        /// <summary>
        /// XML-only twin of ConstantRangeColour; "LightBlue" must match the field's initial colour.
        /// </summary>
        [XmlElement("ConstantRangeColour")]
        [Browsable(false)]
        [DefaultValue("LightBlue")]
        public string ConstantRangeColourText
        {
            get
            {
                return ColorTranslator.ToHtml(this.ConstantRangeColour);
            }
            set
            {
                this.ConstantRangeColour = ColorTranslator.FromHtml(value);
            }
        }

        // Data

        [XmlElement("DataCompoundPeakType")]
        [Category("Data")]
        [PropertyOrder(60)]
        [DefaultValue(defaultDataCompoundPeakType)]
        [DisplayName("Peak Type")]
        [Description("Which peak should be used for compounds.")]
        public Report.DataCompoundPeakTypes DataCompoundPeakType
        {
            get
            {
                return this.dataCompoundPeakType;
            }
            // Part of the set HasSourceChanged compares, so changing the peak type counts as a
            // change of data source.
            set
            {
                this.dataCompoundPeakType = value;
            }
        }

        // Internal

        [Browsable(false)]
        [XmlElement("Selected")]
        [DefaultValue(false)]
        public bool Selected
        {
            // Hidden from the grid but still written to XML and copied by the copy constructor, so
            // selection state travels with a saved or copied report.
            get
            {
                return this.selected;
            }
            set
            {
                this.selected = value;
            }
        }

        #endregion
    }
}
