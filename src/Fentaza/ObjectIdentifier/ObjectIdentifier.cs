/*
 * Tags objects with a string identifier and an optional component reference, and extends Transform
 * to look them up. Entries with no component stand for the GameObject itself; entries with a
 * component match a requested type when either type derives from the other. The ID lookup feeds
 * GetComponentByObjectID and GetGameObjectByID.
 */
using Fentaza.ObjectIdentifier;
using UnityEngine;

namespace Fentaza.ObjectIdentifier
{
    public class ObjectIdentifier : MonoBehaviour
    {
        public string identifier;
        public Component component;
    }
}

public static class ObjectIdentifierTransformExtension
{
    /// <summary>
    /// Searches only this object and ignores the identifier string, returning the first entry
    /// matching the type, or null.
    /// </summary>
    public static ObjectIdentifier GetObjectIdentifierByType(this Transform transform, System.Type type)
    {
        var _objects = transform.GetComponents<ObjectIdentifier>();


        if (_objects != null && _objects.Length > 0)
        {
            ObjectIdentifier result = null;
            if (type.Equals(typeof(GameObject)))
            {
                result =
                    System.Linq.Enumerable.ToList(_objects).Find(
                        x => x.component == null);
            }
            else
            {
                result =
                    System.Linq.Enumerable.ToList(_objects).Find(
                        x => x.component != null && x.component.GetType().TypeEqualsIncludeSubClass(type));
            }


            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    public static ObjectIdentifier GetObjectIdentifier(this Transform transform, string id, System.Type type,
        bool includeChildren = true)
    {
        ObjectIdentifier[] _objects = null;

        if (includeChildren)
        {
            // Passing true also searches inactive children; the first match in the returned order
            // wins.
            _objects = transform.GetComponentsInChildren<ObjectIdentifier>(true);
        }
        else
        {
            _objects = transform.GetComponents<ObjectIdentifier>();
        }


        if (_objects != null && _objects.Length > 0)
        {
            ObjectIdentifier result = null;
            if (type.Equals(typeof(GameObject)))
            {
                result =
                    System.Linq.Enumerable.ToList(_objects).Find(
                        x => x.identifier.Equals(id) && x.component == null);
            }
            else
            {
                result =
                    System.Linq.Enumerable.ToList(_objects).Find(
                        x => x.identifier.Equals(id) && x.component != null &&
                             x.component.GetType().TypeEqualsIncludeSubClass(type));
            }


            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    public static T GetComponentByObjectID<T>(this Transform transform, string id, bool includeChildren = true)
        where T : UnityEngine.Object
    {
        // The requested T doubles as the type filter, so the entry's stored component must be
        // related to T.
        var _obj = GetObjectIdentifier(transform, id, typeof(T), includeChildren);

        if (_obj != null)
        {
            // Returns the first T on the matched entry's GameObject, not the entry's stored
            // component reference.
            return _obj.GetComponent<T>();
        }

        return null;
    }


    public static GameObject GetGameObjectByID(this Transform transform, string id, bool includeChildren = true)
    {
        var _obj = GetObjectIdentifier(transform, id, typeof(GameObject), includeChildren);

        if (_obj != null)
        {
            return _obj.gameObject;
        }

        return null;
    }

    public static bool TypeEqualsIncludeSubClass(this System.Type type, System.Type otherType)
    {
        // The check runs both ways: asking for Image matches a stored Graphic, and asking for
        // Component matches a stored Button.
        return type.Equals(otherType) || type.IsSubclassOf(otherType) || otherType.IsSubclassOf(type);
    }
}
