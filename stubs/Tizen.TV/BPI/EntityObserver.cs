// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): the conditions checked around an entity event.
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class EntityObserver
    {
        private readonly Dictionary<EntityEventType, Element> postConditions = new Dictionary<EntityEventType, Element>();

        /// <summary>True when a pre-condition takes the event over; nothing here sets one, so the event goes on.</summary>
        public bool CheckPreCondition(EntityEventType type, Element element)
        {
            return false;
        }

        /// <summary>Keeps the element the event last happened to.</summary>
        public void SetPostCondition(EntityEventType type, Element element)
        {
            lock (postConditions)
            {
                postConditions[type] = element;
            }
        }
    }
}
