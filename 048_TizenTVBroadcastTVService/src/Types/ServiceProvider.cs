namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Provider Information 
    /// </summary>
    public class ServiceProvider
    {
        /// <summary>
        /// Synchronization tables data enum
        /// </summary>
        public enum Tag
        {
            /// <summary>
            /// service Provider ID
            /// <serviceApi>http://tizen.org/privilege/tv.sysinfo.read</serviceApi>
            /// <serviceApi>http://tizen.org/privilege/tv.tuner </serviceApi>
            /// <since_tizen>6.0</since_tizen>
            /// </summary>
            ID,
            /// <summary>
            /// service provider name
            /// <serviceApi>http://tizen.org/privilege/tv.sysinfo.read</serviceApi>
            /// <serviceApi>http://tizen.org/privilege/tv.tuner </serviceApi>
            /// <since_tizen>6.0</since_tizen>
            /// </summary>
            ServiceProviderName

        };
    
        /// <summary>
        /// Synchronization tables data ID
        /// </summary>  
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>6.0</since_tizen>
        [TagAttribute(Tag.ID)]
        public ulong Id
        {
            get; 
            set; 
        }
        /// <summary>
        /// Synchronization tables data name
        /// </summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>6.0</since_tizen>
        [TagAttribute(Tag.ServiceProviderName)]
        public string Name
        {
            get;
            set;
        }
    
        /// <summary>
        /// Creates new Synchronization tables info object
        /// </summary>
        /// <param name="provId">provider id</param>
        /// <param name="providerName">provider name</param>
        /// <privilege>http://tizen.org/privilege/tv.sysinfo.read</privilege>
        /// <privilege>http://tizen.org/privilege/tv.tuner </privilege>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>6.0</since_tizen>
        public ServiceProvider(ulong provId = ulong.MaxValue, string providerName = "")
        {
            // The defaults give Id ulong.MaxValue and an empty Name, so two default-built
            // instances compare equal.
            Id = provId;
            Name = providerName; 
        }
    
        /// <summary>
        /// Compares two Synchronization tables info object
        /// </summary>
        /// <param name="first">  first info</param>
        /// <param name="other">  second info</param>
        /// <returns>true id infos are equal</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public static bool operator==( ServiceProvider first, ServiceProvider other)
        {
            // Casting to object compares references and avoids calling this operator again. Two
            // nulls are equal; one null is unequal to anything.
            if ((object)first == null || (object)other == null)
            {
                return (object)first == (object)other;
            }

            // String == compares by content, not by reference.
            return ((first.Id == other.Id) && (first.Name == other.Name));
        }

        /// <summary>
        /// Compares two Synchronization tables info object
        /// </summary>
        /// <param name="first">  first info</param>
        /// <param name="other">  second info</param>
        /// <returns>true id infos are equal</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public static bool operator !=( ServiceProvider first, ServiceProvider other)
        {
            return !(first == other);
        }

        /// <summary>
        /// Compares two Synchronization tables info object
        /// </summary>
        /// <param name="obj">  second info</param>
        /// <returns>true id infos are equal</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
       public override bool Equals(object obj)
        {
            //Check for NULL and compare run-time types.
            ServiceProvider provider = obj as ServiceProvider;
            // The as cast yields null for null and for any other type, so Equals returns false for
            // both.
            if ((provider as object) == null)
            {
                return false;
            }
             
            // Uses the same fields as ==, so Equals and == agree.
            return ((Id == provider.Id) && (Name == provider.Name));
        }

        /// <summary>
        /// Compares hash code of two Synchronization tables info object
        /// </summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public override int GetHashCode()
        {
            // Combines both fields with the 17/31 scheme. The arithmetic wraps on overflow in the
            // default unchecked context, and a null Name makes this throw.
            int hash = 17;
            hash = (hash * 31) + Id.GetHashCode();
            hash = (hash * 31) + Name.GetHashCode();
            return hash;
        }
    }
}
