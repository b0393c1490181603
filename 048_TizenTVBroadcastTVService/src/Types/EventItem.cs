/*
 * Stores an event item and its description in two fixed 512-byte buffers, each with its own ushort
 * length. The setters copy incoming bytes into the existing buffers instead of replacing them, so
 * the array references handed out by the getters stay the same for the life of the object. Clone
 * copies buffer contents and lengths into a new instance with its own buffers.
 */
using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    public class EventItem
    {
        public enum Tag
        {
            Item,
            ItemLength,
            ItemDesc,
            ItemDescLength
        } 

        /// <summary>
        /// Sets the size of both buffers. Assigning an array longer than this makes CopyTo throw
        /// ArgumentException.
        /// </summary>
        const int MAX_EVENT_ITEM_LENGTH = 512;
            
        [Tag((Tag)Tag.ItemLength)] 
        ushort _itemLength;

        [Tag((Tag)Tag.ItemDescLength)] 
        ushort _itemDescLength;

        [Tag((Tag)Tag.Item)] 
        byte[] _item;

        [Tag((Tag)Tag.ItemDesc)] 
        byte[] _itemDesc;

        public EventItem()
        {
            _item = new byte[MAX_EVENT_ITEM_LENGTH];
            _itemLength = 0;
            _itemDesc = new byte[MAX_EVENT_ITEM_LENGTH];
            _itemDescLength = 0;

            for(int i = 0 ; i < MAX_EVENT_ITEM_LENGTH ; i ++)
            {
                _item[i] = 0;
                _itemDesc[i] = 0;
            }
        }

        public byte[] item
        {
            get
            {
                return _item;
            }
            set
            {
                if(_item == null)
                {
                    _item = new byte[MAX_EVENT_ITEM_LENGTH];
                }
                // Copies to the start of the buffer only. A shorter value leaves the trailing
                // bytes from earlier data in place, so itemLength is what marks how much is
                // meaningful. A null value throws.
                value.CopyTo(_item, 0);
            }
        }

        public ushort itemLength
        {
            get
            {
                return _itemLength;
            }
            set
            {
                _itemLength = value;
            }
        }

        public byte[] itemDesc
        {
            get
            {
                return _itemDesc;
            }
            set
            {
                if(_itemDesc == null)
                {
                    _itemDesc = new byte[MAX_EVENT_ITEM_LENGTH];
                }
                // Same rules as the item setter: bytes past value.Length keep their old contents,
                // and a null value throws.
                value.CopyTo(_itemDesc, 0);
            }
        }

        public ushort itemDescLength
        {
            get
            {
                return _itemDescLength;
            }
            set
            {
                _itemDescLength = value;
            }
        }

        public object Clone()
        {
            var eventInfo = new EventItem();
            
            // Copies into the clone's own buffers through its getter, so the copy shares no array
            // with this instance.
            item.CopyTo(eventInfo.item, 0);
            eventInfo.itemLength = this.itemLength;
            itemDesc.CopyTo(eventInfo.itemDesc, 0);
            eventInfo.itemDescLength = this.itemDescLength;
            return eventInfo;
        }
    }
}
