/*
 * Holds the four edges of an extent for data-contract serialization. Every member is required, so
 * reading data with any edge missing fails.
 */
using System;
using System.Runtime.Serialization;


namespace TeachBench.Base.Serialization
{
    [DataContract(Namespace = "Instance")]
    public struct ExtentData
    {
        [DataMember(IsRequired = true, Name = "ExtentTop")]
        public Int32 ExtentTop { get; private set; }

        [DataMember(IsRequired = true, Name = "ExtentLeft")]
        public Int32 ExtentLeft { get; private set; }

        [DataMember(IsRequired = true, Name = "ExtentRight")]
        public Int32 ExtentRight { get; private set; }

        [DataMember(IsRequired = true, Name = "ExtentBottom")]
        public Int32 ExtentBottom { get; private set; }


        #region Constructors

        /// <summary>
        /// The parameter order is top, left, right, bottom. The call to this() sets every field to
        /// its default before the auto-properties are assigned.
        /// </summary>
        public ExtentData(int extentTop, int extentLeft, int extentRight, int extentBottom)
            : this()
        {
            ExtentTop = extentTop;
            ExtentLeft = extentLeft;
            ExtentRight = extentRight;
            ExtentBottom = extentBottom;
        }

        #endregion
    }
}
