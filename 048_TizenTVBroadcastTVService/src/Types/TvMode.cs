namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// TvMode Class
    /// </summary>
    public class TvMode 
    {
        /// <summary>
        /// Tags for the tv mode.
        /// </summary>
        public enum Tag
        {
            /// <summary>Antenna Tag</summary>
            AntennaMode,
            /// <summary>Service Tag</summary>
            ServiceMode
        };

        /// <summary>Antenna Mode</summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        [TagAttribute(Tag.AntennaMode)]
        private AntennaMode _antennaMode;

        /// <summary>Service Mode</summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        [TagAttribute(Tag.ServiceMode)]
        private ServiceMode _serviceMode;

        /// <summary>antennaMode to read </summary>
        /// <value>value the antennaMode is read from the other process</value>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen> 4</since_tizen>
        public AntennaMode antennaMode
        {
            get { return _antennaMode; }
            set { _antennaMode = value; }
        }

       /// <summary>serviceMode to read </summary>
        /// <value>value the serviceMode is read from the other process</value>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen> 4</since_tizen>
        public ServiceMode serviceMode
        {
            get { return _serviceMode; }
            set { _serviceMode = value; }
        }

        /// <summary>Initializes a new instance of the TvMode class.</summary>
        public TvMode()
        {
            // Undefined and Unknown are also the values used when copying from null.
            this.antennaMode = TVService.Types.AntennaMode.Undefined;
            this.serviceMode = TVService.Types.ServiceMode.Unknown;
        }

        /// <summary>A TV mode packed in one number (a TV key profile's tvMode). No file gives the packing: the
        /// antenna mode is taken from the low 16 bits, the service mode from the high 16 bits.</summary>
        public TvMode(uint tvMode)
        {
            this.antennaMode = (AntennaMode)(tvMode & 0xFFFF);
            this.serviceMode = (ServiceMode)(tvMode >> 16);
        }

        /// <summary>Initializes a new instance of the TvMode class.</summary>
        /// <param name="AntennaMode">antennaMode to write </param> 
        /// <param name="ServiceMode">serviceMode to write </param> 
        public TvMode(AntennaMode AntennaMode, ServiceMode ServiceMode)
        {
            this.antennaMode = AntennaMode;
            this.serviceMode = ServiceMode;
        }

        /// <summary>Initializes a new instance of the TvMode class.</summary>
        /// <param name="that"> The TvMode.</param>
        public TvMode(TvMode that)
        {
            // Casting to object tests the reference directly instead of going through the
            // overloaded != operator.
            if ((object)that != null)  
            {
                this.antennaMode = that.antennaMode;
                this.serviceMode = that.serviceMode;
            }
            else
            {
                this.antennaMode = TVService.Types.AntennaMode.Undefined;
                this.serviceMode = TVService.Types.ServiceMode.Unknown;
            }
        }

        /// <summary> To get a tvmode id.</summary>
        /// <returns>Returns the unique number that is the optimized tvmode.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public ulong GetId()
        {
            // The low 8 bits of antennaMode go to bits 16 to 23 and the low 16 bits of serviceMode
            // to bits 0 to 15. For example, antenna 3 and service 0x0102 give 0x030102, which is
            // 196866. Bits outside those widths are masked off.
            return (((ulong)this.antennaMode & 0x000000ff) << 16) | ((ulong)this.serviceMode & 0x0000ffff);
        }

        /// <summary>Define the equality() between the two TvMode class objects.</summary>
        /// <param name="lhs">TvMode.</param>
        /// <param name="rhs">TvMode.</param>
        /// <returns>Returns equality.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public static bool operator ==(TvMode lhs, TvMode rhs) 
        {
            // Two nulls are equal; exactly one null is unequal.
            if ((object)lhs == null && (object)rhs == null)
            {
                return true;
            }

            if ((object)lhs == null)
            {
                return false;
            }

            if ((object)rhs == null)
            {
                return false;
            }

            return (lhs.antennaMode == rhs.antennaMode) && (lhs.serviceMode == rhs.serviceMode);
        }

        /// <summary>Define the inequality() between the two TvMode class objects.</summary>
        /// <param name="lhs">TvMode.</param>
        /// <param name="rhs">TvMode.</param>
        /// <returns>Returns inequality.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public static bool operator !=(TvMode lhs, TvMode rhs) 
        {
            return !(lhs == rhs);
        }

        ///<summary>TvMode class override.</summary>
        /// <param name="obj ">Users can request for equality return values of base class.</param>
         /// <returns>TvMode type.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public override bool Equals(object obj)
        {
            if (obj is TvMode)
            {
                // Delegates to ==, so Equals and == give the same result.
                return ( this == (obj as TvMode));
            }
            else
            {
                return false;
            }
        }

        /// <summary>Users can request for equality return values of base class.</summary>
        /// <returns>TvMode type.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public override int GetHashCode()
        {
            return unchecked(this.antennaMode.GetHashCode() * 31 + this.serviceMode.GetHashCode());
        }
    }
}
