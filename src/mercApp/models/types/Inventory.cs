/*
 * Describes inventory contents read from JSON. Each item is a class from Clazz plus a free-form
 * type string, and its name, description and sprite are looked up by keys built from both.
 * StringEnumConverter makes JSON carry Clazz values as their member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace mercApp.models.types {
public class Inventory {
    public Item[] items;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum Clazz {
        production,
        durationItem,
        resource,
        units,
        constructionTime,
        avatarItemChoice,
        other
    }

    public class Item {
        public Clazz clazz;
        public string type;

        /// <summary>
        /// Enum values format as their member names, so clazz resource with type wood reads the key
        /// inventory_resource_wood_name.
        /// </summary>
        public string GetName() {
            return Models.i18n.Get("inventory_" + clazz + "_" + type + "_name");
        }

        public string GetDescription() {
            return Models.i18n.Get("inventory_" + clazz + "_" + type + "_description");
        }

        /// <summary>
        /// Loads from a Resources folder path such as inventory/units/&lt;key&gt;; Resources.Load
        /// returns null when nothing is found there.
        /// </summary>
        public static Sprite GetAnimationSprite(Clazz clazz, string key) {
            return Resources.Load<Sprite>("inventory/" + clazz + "/" + key);
        }
    }
}
}
