/*
 * Tracks which entities use each image URL. When an image is updated, every entity registered for
 * that URL is passed once to the delegate given to the constructor. RegisterUrls adds an entity
 * under each URL. Remove detaches an entity from all URLs and drops sets that become empty, and
 * NotifyUrlUpdate uses up a URL's set in one call.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class ImageUpdateManager {
        public delegate void ImageUpdateDelegate(Entity entity);
        private ImageUpdateDelegate imageUpdated;
        //아이템이 캐싱을 이미지업데이트를 위해서 필요한 etntiy
        private Dictionary<string, HashSet<Entity>> dicEntity = new Dictionary<string, HashSet<Entity>>();
        public ImageUpdateManager(ImageUpdateDelegate imageUpdated)
        {
            this.imageUpdated = imageUpdated;
        }
        private void RegisterUrl (Entity entity, string url)
        {
            if (!dicEntity.ContainsKey(url))
            {
                dicEntity[url] = new HashSet<Entity>();
            }
            if (!dicEntity[url].Contains(entity)) //HashSet에러 방지
            {
                dicEntity[url].Add(entity);
            }
        }
        public void RegisterUrls(Entity entity, List<string> urls)
        {
            // A null entity or a null list leaves the map unchanged.
            if (urls != null && entity != null)
            {
                foreach (var url in urls)
                {
                    RegisterUrl(entity, url);
                }
            }
        }
        /// <summary>
        /// Every URL is scanned because there is no index from an entity to its URLs. Emptied keys
        /// are collected first, since a Dictionary can't be changed while it is being enumerated.
        /// </summary>
        public void Remove(Entity entity)
        {
            List<string> removeKeyList = new List<string>();
            foreach (var item in dicEntity)
            {
                if (item.Value == null)
                {
                    // The message lists every registered URL through GetErrorInfo.
                    throw new Exception("Current vpObj list is unexpectedly null!\nCurrnt URL = " + (item.Key == null ? "Key is null" : item.Key) + "\nAll URL:\n" + GetErrorInfo());
                }
                item.Value.Remove(entity);
                if (item.Value.Count == 0)
                {
                    removeKeyList.Add(item.Key);
                }
            }
            foreach(var key in removeKeyList)
            {
                dicEntity.Remove(key);
            }
        }
        public void NotifyUrlUpdate(string url)
        {
            if (!dicEntity.ContainsKey(url))
            {
                /* 하나의 이미지이더라도 레이어가 여러개이며, 리스트이던가 텍스트 등 포함되어있다면 예외, img tag 내에서 중복을 제거 하였음에도 여전히 발생 */
                FSLogger.InfoC("not found entity by %s1", s1: url);
                return;
            }
            var pList = dicEntity[url];
            // Each registration fires at most once, so an entity must register again to hear about
            // this URL's next update. A handler that registers again adds to a new set, not the
            // one being looped over.
            dicEntity.Remove(url); //imageUpdated 호출 도중 dicEntity를 여러차례 호출하므로 풀어준다.

            foreach(var ent in pList)
            {
                if(ent != null)
                {
                    FSLogger.InfoC("Notify to %s1", s1: ent.ID);
                    imageUpdated?.Invoke(ent);
                }
            }
        }
        private string GetErrorInfo()
        {
            // For example, keys a and b give "\t< a >\n\t< b >".
            return "\t< " + string.Join(" >\n\t< ", dicEntity.Keys) + " >";
        }
    }
}
