/*
 * Holds a named instance with its location and extent for data-contract serialization. All three
 * members are required when read back.
 */
using System;
using System.Runtime.Serialization;
using Stemmer.Cvb;


namespace TeachBench.Base.Serialization
{
    [Serializable]
    [DataContract(Namespace = "Instance")]
    public class InstanceData
    {
        [DataMember(IsRequired = true, Name = "Name")]
        public String Name { get; private set; }

        [DataMember(IsRequired = true, Name = "Location")]
        public LocationData Location { get; private set; }

        [DataMember(IsRequired = true, Name = "Extent")]
        public ExtentData Extent { get; private set; }


        #region Constructors

        /// <summary>
        /// Converts the Cvb point into LocationData and the four edges, in top, left, right, bottom
        /// order, into ExtentData.
        /// </summary>
        public InstanceData(String name, Point2Dd location, int extentTop, int extentLeft, int extentRight, int extentBottom)
        {
            Name = name;
            Location = new LocationData(location);
            Extent = new ExtentData(extentTop, extentLeft, extentRight, extentBottom);
        }

        #endregion
    }
}
