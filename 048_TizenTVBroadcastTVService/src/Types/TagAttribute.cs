using System;
namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// TagAttribute class
    /// </summary>
    public class TagAttribute : Attribute
    {
        /// <summary>
        /// Gets the Data Tag.
        /// </summary>
        public Int16 Tag
        {
            // The tag is the enum member's number cast to Int16, so tags from different enums
            // overlap and mean something only within their own type. Reordering or inserting enum
            // members changes the tags written for the other process.
            get;
            set; 
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        public TagAttribute()
        {
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">int.</param>
        public TagAttribute(Int16 tag)
        {
            // A raw tag number is used as given, with no range check.
            this.Tag = tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">CommonTag.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public TagAttribute(CommonTag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(ProgramData.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(MarshalableStringUTF8.StringTag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(MarshalableStringUTF16.StringTag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(CriteriaHelper.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(ServiceData.Tag tag)
        {
            // ServiceData.Tag values go into the list and leaf headers written by
            // ServiceData.SerializerRunner.
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(TvMode.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(EventItem.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(Component.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(ProgramComponentData.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(RectangleInformation.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        internal TagAttribute(RectangleInformationMarshalableClass.Tag tag)
        {
            // Internal because a public constructor cannot take the internal
            // RectangleInformationMarshalableClass.Tag as a parameter type.
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(AudioInformation.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(VideoInformation.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(ResolutionInformation.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(HybridSBT.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(TTX.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(SatelliteData.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(TransponderData.Tag tag)
        {
            this.Tag = (Int16)tag;
        }

        /// <summary>Initializes a new instance of the TagAttribute class.</summary>
        /// <param name="tag">tag.</param>
        public TagAttribute(ServiceProvider.Tag tag)
        {
            this.Tag = (Int16)tag;
        }
    };
}
