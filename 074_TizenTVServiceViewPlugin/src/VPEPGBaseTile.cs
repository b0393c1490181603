/*
 * Provides the shared lifecycle of the EPG tiles. Create builds the card through the subclass's
 * CreateCard, fills it from the entity's UI JSON, hooks up the touch handler and adds the card to
 * the view. Update refills the card from new JSON, and Destroy unhooks and disposes it. Subclasses
 * supply the preset, the unfocused size and what selection launches.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin;
using System.Text.Json.Nodes;

namespace Tizen.TV.Service.ViewPlugin
{
    abstract class VPEPGBaseTile : ViewPluginBase
    {
        protected EPGTileCard card;

        public VPEPGBaseTile(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug($"VPEPGBaseTile constructor");
        }

        public override void Create(FluxView myFluxView, Entity entity)
        {
            FSLogger.DebugC($"Create: {ClassID} - {InstanceID}");
            // base.Create runs first with the view and the entity. The card must exist before
            // UpdateView runs, because UpdateCard skips its work when card is unset.
            base.Create(myFluxView, entity);
            CreateCard();
            UpdateView(entity);

            if (card)
            {
                card.TouchEvent += OnTouchEvent;
                card.EnablePropagateState = true;
                myFluxView.Add(card);
            }
        }
        protected virtual void UpdateCard(JsonObject uiJson)
        {
            if (card)
            {
                FSLogger.Debug($"JObject={uiJson}");
                // A missing key yields null, which is written as it is; for example, JSON without
                // genre_id leaves GenreId null.
                card.MainText = uiJson["title"]?.ToString();
                card.ImageUrl = uiJson["focused_bg_icon"]?.ToString();
                card.GenreId = uiJson["genre_id"]?.ToString();
                card.UnitSize = UnfocusedUnitSize();
                card.UpdateLayout();
            }
        }

        public override void Destroy()
        {
            FSLogger.Info("Destroy " + ClassID + " - " + InstanceID);
            DestroyCard();
            base.Destroy();
        }

        protected virtual void DestroyCard()
        {
            if (card)
            {
                FSLogger.Debug($"DestroyCard {card}");
                // Unregister the event you added here.
                card.TouchEvent -= OnTouchEvent;

                card.Unparent();
                card.Dispose();
                // Setting card to null makes a second DestroyCard call skip the whole block.
                card = null;
            }
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC($"Update {ClassID} - {InstanceID}");
            base.Update(entity);
            UpdateView(entity);
        }

        private void UpdateView(Entity entity)
        {
            // The view is resized even when the entity has no UI JSON, so a null or empty string
            // skips only the card refresh.
            MyFluxView.UnitSize = UnfocusedUnitSize();
            string uiJsonString = entity?.CurrentElement?.UIJson;
            if (!string.IsNullOrEmpty(uiJsonString))
            {
                // JsonNode.Parse throws on malformed text and returns null for the literal null,
                // which the next check skips; AsObject throws if the root is not an object.
                var json = JsonNode.Parse(uiJsonString);
                if (json != null)
                {
                    var jo = json.AsObject();
                    UpdateCard(jo);
                }
            }
        }

        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            // Only a primary-button press on the first touch point selects the tile and marks the
            // event handled; any other touch returns false.
            if ((e.Touch.GetMouseButton(0) == MouseButton.Primary) && (e.Touch.GetState(0) == PointStateType.Down))
            {
                OnSelected();
                return true;
            }
            return false;
        }

        protected abstract void CreateCard();
    }
}
