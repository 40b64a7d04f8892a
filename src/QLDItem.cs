using System;

namespace ChartManager
{
    // <summary>
    // This class represents a single QLD item (Group, Sample or Compound).
    // </summary>

    public class QLDItem
    {
        /// <summary>
        /// This enumerated type holds the possible values for 'Type'.
        /// </summary>
        public enum Types
        {
            /// <summary>
            /// The top-level item in the hierarchy.
            /// </summary>
            Dataset,

            /// <summary>
            /// The second top-level item in the hierarchy.
            /// </summary>
            Group,

            /// <summary>
            /// The third top-level item in the hierarchy.
            /// </summary>
            Sample,

            /// <summary>
            /// The lowest item in the hierarchy.
            /// </summary>
            Compound
        }

        // String to hold the item's unique ID
        private String itemID = "";
        // String to hold the item's display name
        private String name = "";
        // String to hold the item's additional string information
        private String additionalInformation = "";
        // Enumerated type to hold the item's type
        private Types type;
        // Boolean whether the item is selected or not
        private bool selected;

        // String to hold the item's value type (numeric, string, boolean etc)
        private String valueType = "";
        // String to hold the item's value or identifier
        private String dataValue = "";

        /// <summary>
        /// The ID is the key in QLDItems. It must be integer fields joined by QLDItems.delimiter,
        /// because the sorting comparer converts each field with Convert.ToInt32.
        /// </summary>
        internal String ID
        {
            get { return itemID; }
            set { itemID = value; }
        }

        internal String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// This property holds the type of this QLD object within the
        /// hierarchy.
        /// </summary>
        public QLDItem.Types Type
        {
            get { return type; }
            set { type = value; }
        }

        internal String AdditionalInformation
        {
            get { return additionalInformation; }
            set { additionalInformation = value; }
        }

        internal bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// This property will return the id of this QLD object's hierarchical
        /// parent.
        /// </summary>
        internal String ParentID
        {
            get
            {
                // Create string array to hold ID split on comma delimiter
                String[] split = ID.Split(QLDItems.delimiter);

                String parent = "";

                // Build parent ID based on number of fields. We're assuming
                // here that Compounds have three fields, Samples two, and
                // Groups one.
                switch (Type)
                {
                    case QLDItem.Types.Group:
                        parent = split[0];
                        break;

                    case QLDItem.Types.Sample:
                        // new String(char[]) turns the one-character delimiter array into a string
                        // for joining.
                        parent = split[0] + new String(QLDItems.delimiter) + split[1];
                        break;

                    case QLDItem.Types.Compound:
                        parent = split[0] + new String(QLDItems.delimiter) + split[1] +
                            new String(QLDItems.delimiter) + split[2];
                        break;
                }

                return (parent);
            }
        }

        internal String ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        internal String DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }
    }
}
