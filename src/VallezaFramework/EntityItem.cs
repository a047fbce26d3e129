using System.Collections.Generic;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Marks a named scene object, so scene components find it by name.
    /// </summary>
    public class EntityItem : MonoBehaviour
    {
        private static readonly Dictionary<string, EntityItem> Entities = new Dictionary<string, EntityItem>();

        internal static void GatherEntities()
        {
            Entities.Clear();
            foreach (var entityItem in FindObjectsOfType<EntityItem>(true))
            {
                Entities[entityItem.name] = entityItem;
            }
        }

        // Returns the named entity's component T, or null when there is no such entity.
        internal static T GetEntity<T>(string entityName)
        {
            return Entities.TryGetValue(entityName, out var entityItem) ? entityItem.GetComponent<T>() : default;
        }
    }
}
