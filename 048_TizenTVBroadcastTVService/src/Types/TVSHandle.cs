using System;
namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Informations of the TV represented by profile ID and subID.
    /// </summary>
    public class TVSHandle : IComparable  
    {
        private TVService.Types.Profile _profileId;
        private ushort _subId;

        /// <summary>Initializes a new instance of the TVSHandle class.</summary>
        public TVSHandle()
        {
            // The default handle is the Main profile with sub id 0.
            profileId = Profile.Main;
            subId = 0;
        }

        /// <summary>Initializes a new instance of the TVSHandle class.</summary>
        /// <param name="profile"> The tv profile.</param>
        /// <param name="subId">The subProfile id.</param>
        public TVSHandle(Profile profile, ushort subId)
        {
            profileId = profile;
            this.subId = subId;
        }

        /// <summary>Initializes a new instance of the TVSHandle class.</summary>
        /// <param name="that"> The TVSHandle.</param>
        public TVSHandle(TVSHandle that)
        {
            // With a null source, both fields keep their zero values.
            if (that != null)
            {
                this.profileId = that.profileId;
                this.subId = that.subId;
            }
        }

        /// <summary>profileId </summary>
        /// <value>value to write as profileId </value>
        public TVService.Types.Profile profileId
        {
            get { return _profileId; }
            set { _profileId = value; }
        }

        /// <summary>subid </summary>
        /// <value>value to write as subid </value>
        public ushort subId
        {
            get { return _subId; }
            set { _subId = value; }
        }

        /// <summary>Word description is here.</summary>
        /// <param name="obj">is here.</param>
        /// <returns>Checks whether the specified TVSHandle is equal to the current TVSHandle.</returns>
        public override bool Equals(Object obj)
        {
            if (!(obj is TVSHandle))
            {
                return false;
            }

            TVSHandle p = obj as TVSHandle;

            if (p == null)
            {
                return false;
            }

            return (profileId == p.profileId) && (subId == p.subId);
        }

        /// <summary>Define equality between TVSHandle objects.</summary>
        /// <param name="p">type TVSHandle.</param>
        /// <returns> Returns equality or not.</returns>
        public bool Equals(TVSHandle p)
        {
            if (p == null)
            {
                return false;
            }

            return (profileId == p.profileId) && (subId == p.subId);
        }

        /// <summary>Word description is here.</summary>
        /// <returns>Hash function.</returns>
        public override int GetHashCode()
        {
            // The profile goes in the upper bits and subId in the low 16 bits. For example,
            // profile 2 and subId 5 give 0x20005, which is 131077.
            int hash = (int)profileId;
            hash <<= 16;
            hash += subId;
            return hash;
        }

        /// <summary>Word description is here.</summary>
        /// <param name="obj">is here.</param>
        /// <returns>object comparison.</returns>
        public int CompareTo(Object obj) 
        { 
            // Orders handles in descending order: a smaller profile, or a smaller subId under the
            // same profile, returns 1. A null obj throws NullReferenceException and a
            // non-TVSHandle throws InvalidCastException.
            if ((int)this.profileId < (int)((TVSHandle)obj).profileId)
            {
                return 1;
            }

            if (this.profileId == ((TVSHandle)obj).profileId)
            {
                if (this.subId < ((TVSHandle)obj).subId)
                {
                    return 1;
                }
            }

            if (this.profileId == ((TVSHandle)obj).profileId)
            {
                if (this.subId == ((TVSHandle)obj).subId)
                {
                    return 0;
                }
            }

            // Reached when this handle has the larger profile, or the same profile and the larger
            // subId.
            return -1; 
        }  
    }
}
