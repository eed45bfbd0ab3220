using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SaloExtension
{
    /// <summary>
    /// Readers for SaloHelper fields that BuildRoom imports by namespace.
    /// </summary>
    public static class SaloHelperExtensions
    {
        /// <summary>
        /// Replaces list with the saved GameObjects that are found; the others are left out.
        /// </summary>
        public static void ReadGameObjectListField(this SaloHelper reader, string name, ref List<GameObject> list)
        {
            if (!reader.TryGetSaved(name, out object saved))
                return;

            List<GameObject> loaded = null;
            if (saved is IList items)
            {
                loaded = new List<GameObject>();
                foreach (object item in items)
                {
                    if (SaloHelper.TryFindGameObject(item, out GameObject found))
                        loaded.Add(found);
                }
            }
            list = loaded;
        }
    }
}
