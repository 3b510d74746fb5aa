using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.View.Cards
{
    /// <summary>
    /// Keeps the views of cards for reuse: each view stands under a panel of its own, made from
    /// its prefab when no view of that prefab is free.
    /// </summary>
    public class CardsCache
    {
        private readonly Dictionary<string, List<CardView>> freeViews = new Dictionary<string, List<CardView>>();
        private readonly Dictionary<CardView, string> prefabs = new Dictionary<CardView, string>();

        public T GetCardView<T>(string cardPrefab) where T : CardView
        {
            List<CardView> views;
            if (freeViews.TryGetValue(cardPrefab, out views) && views.Count > 0)
            {
                CardView view = views[views.Count - 1];
                views.RemoveAt(views.Count - 1);
                view.transform.parent.gameObject.SetActive(true);
                return (T)view;
            }

            var holder = new GameObject(cardPrefab);
            holder.AddComponent<UIPanel>();
            var card = Object.Instantiate(AssetsManager.LoadPrefab<GameObject>(cardPrefab));
            card.transform.AttachToParent(holder.transform);
            T newView = card.GetComponent<T>();
            prefabs[newView] = cardPrefab;
            return newView;
        }

        /// <summary>
        /// Takes the views back, for the next cards of their prefabs.
        /// </summary>
        public void ReleaseCardViewList(List<CardView> views)
        {
            foreach (CardView view in views)
            {
                string cardPrefab;
                if (view == null || !prefabs.TryGetValue(view, out cardPrefab))
                {
                    continue;
                }
                view.Release();
                GameObject holder = view.transform.parent.gameObject;
                holder.transform.parent = null;
                holder.SetActive(false);
                if (!freeViews.ContainsKey(cardPrefab))
                {
                    freeViews[cardPrefab] = new List<CardView>();
                }
                freeViews[cardPrefab].Add(view);
            }
        }
    }
}
