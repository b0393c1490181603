using Tizen.TV.Broadcast.TVService.Core;
using TreeNodeType = Tizen.TV.Broadcast.TVService.Core.Formatter.TreeNodeType;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// RectangleInformation Class
    /// </summary>
    public class RectangleInformation : ISpecialMarshal
    {
        private Serializer serializer;
        private Deserializer deserializer;

        /// <summary>Tag for Rectangle Information</summary>
        public enum Tag
        {
            /// <summary>X cordinate</summary>
            X,
            /// <summary>Y cordinate</summary>
            Y,
            /// <summary>Height Hegit</summary>
            Height,
            /// <summary>Width</summary>
            Width,
        }

        [TagAttribute(Tag.X)]
        private int _x;
        [TagAttribute(Tag.Y)]
        private int _y;
        [TagAttribute(Tag.Height)]
        private int _height;
        [TagAttribute(Tag.Width)]
        private int _width;

        /// <summary>X cordinate property set.</summary>
        /// <returns>_x returns _x value</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>Y cordinate property set.</summary>
        /// <returns>_y returns _y value</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>Width property set.</summary>
        /// <returns>_width returns _width value</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>Height property set.</summary>
        /// <returns>_height returns _height value</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>Initializes a new instance of the RectangleInformation class.</summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public RectangleInformation()
        {
            // A new rectangle is all zeros, the same state that Initialization restores.
            this._x = 0;
            this._y = 0;
            this._width = 0;
            this._height = 0;
        }

        /// <summary>Initializes a new instance of the RectangleInformation class.</summary>
        /// <param name="dataX">X cordinate.</param>
        /// <param name="dataY">Y cordinate.</param>
        /// <param name="dataWidth">Width.</param>
        /// <param name="dataHeight">Height.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public RectangleInformation(int dataX, int dataY, int dataWidth, int dataHeight)
        {
            this._x = dataX;
            this._y = dataY;
            this._width = dataWidth; 
            this._height = dataHeight; 
        }

        /// <summary>Copies details of one RectangleInformation object to another</summary>
        /// <param name="rect"> RectangleInformation.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void CopyToRect(RectangleInformation rect)
        {
            // A null rect leaves this rectangle unchanged.
            if (rect != null)
            {
                this._x = rect.X;
                this._y = rect.Y;
                this._width = rect.Width;
                this._height = rect.Height;
            }
        }

        /// <summary>Copies details of RectangleInformation object to new RectangleInformation.</summary>
        /// <param name="cx"> X.</param>
        /// <param name="cy"> Y.</param>
        /// <param name="cwidth"> Width.</param>
        /// <param name="cheight"> Height.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void CopyToValue(int cx, int cy, int cwidth, int cheight)
        {
            this._x = cx;
            this._y = cy;
            this._width = cwidth;
            this._height = cheight;
        }

        /// <summary>Initialization of values for RectangleInformation.</summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void Initialization()
        {
            this._x = 0;
            this._y = 0;
            this._width = 0;
            this._height = 0;
        }

        /// <summary>
        /// obj appears only in the log; the values written always come from this instance's fields.
        /// </summary>
        internal void SerializeRunner(TagAttribute objTagData, object obj)
        {
            Logger.Debug(string.Format("Start SerializeRunner obj={0}", obj));
            serializer.WriteHeader(TreeNodeType.LeafVariable, objTagData);
            // Only the first of the four placeholders written next is patched as the length. The
            // other three stay in the payload ahead of the four values.
            long lenPos = serializer.GetStreamPosition();
            serializer.WriteDummyLength();
            serializer.WriteDummyLength();
            serializer.WriteDummyLength();
            serializer.WriteDummyLength();            
            // The values are written X, Y, Width, Height, in that order.
            serializer.WriteStructedObject(_x);
            serializer.WriteStructedObject(_y);
            serializer.WriteStructedObject(_width);
            serializer.WriteStructedObject(_height);
            // This counts everything after the length field. With 4-byte fields that is 3 × 4 + 4
            // × 4 = 28.
            serializer.Writelenth(lenPos, (int)(serializer.GetStreamLength() - lenPos) - 4);
            Logger.Debug("Finished SerializeRunner");
        }

        void ISpecialMarshal.Serialize(Serializer serializer, TagAttribute attr)
        {
            Logger.Debug("Start Serialize");
            // The caller's serializer is kept only as a reference here; this class has no Dispose.
            this.serializer = serializer;
            SerializeRunner(attr, this);
            Logger.Debug("Finished Serialize");
        }

        internal void DeserializeRunner(object obj)
        {
            Logger.Debug("just call DeserializeRunnerTypes");
            // Reading does not mirror the hand-written layout above; DeserializeRunnerTypes fills
            // this object.
            deserializer.DeserializeRunnerTypes(obj);
        }

        void ISpecialMarshal.Deserialize(Deserializer deserializer)
        {
            this.deserializer = deserializer;
            DeserializeRunner(this);
        }
    }

    /// <summary>
    /// RectangleInformationMarshalableClass Class
    /// </summary>
    internal class RectangleInformationMarshalableClass
    {             
        /// <summary>Tag for Rectangle Information</summary>
        internal enum Tag
        {
            /// <summary>X cordinate</summary>
            X,
            /// <summary>Y cordinate</summary>
            Y,
            /// <summary>Height Hegit</summary>
            Height,
            /// <summary>Width</summary>
            Width,
        }

        [TagAttribute(Tag.X)]
        private int _x;
        [TagAttribute(Tag.Y)]
        private int _y;
        [TagAttribute(Tag.Height)]
        private int _height;
        [TagAttribute(Tag.Width)]
        private int _width;

        /// <summary>Initializes a new instance of the RectangleInformationMarshalableClass class.</summary>
        /// <param name="r">RectangleInformation.</param>
        public RectangleInformationMarshalableClass(RectangleInformation r)
        {
            // A null r throws NullReferenceException.
            this._x = r.X;
            this._y = r.Y;
            this._width = r.Width;
            this._height = r.Height;
        }
    }
}
