/*
 * Holds the X and Y of a Cvb double-precision point as two required data-contract members, so it
 * can be serialized without the Cvb type.
 */
using System;
using System.Runtime.Serialization;
using Stemmer.Cvb;


namespace TeachBench.Base.Serialization
{
    [DataContract(Namespace = "Instance")]
    public struct LocationData
    {
        [DataMember(IsRequired = true, Name = "LocationX")]
        public Double LocationX { get; private set; }

        [DataMember(IsRequired = true, Name = "LocationY")]
        public Double LocationY { get; private set; }


        #region Constructors

        public LocationData(Point2Dd location)
            : this()
        {
            LocationX = location.X;
            LocationY = location.Y;
        }

        #endregion
    }
}
