/*
 * A pool of copies of one prefab under a parent object. Each copy carries a RecyclableObject that
 * keeps it inactive while free and active while taken, so a copy can be freed without its pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Garlalor.Utils
{
    public class ObjectRecycler
    {
        private GameObject _prefab;
        private GameObject _parent;
        private Action<GameObject> _onCreate;
        private List<RecyclableObject> _objects;

        public ObjectRecycler(GameObject prefab, int initialCapacity, GameObject parent, Action<GameObject> onCreate = null)
        {
            _prefab = prefab;
            _parent = parent;
            _onCreate = onCreate;
            _objects = new List<RecyclableObject>();
            for (int i = 0; i < initialCapacity; i++)
            {
                CreateObject();
            }
        }

        /// <summary>
        /// When every copy is taken, a new copy is made, or null is returned if nullIfExhausted.
        /// </summary>
        public GameObject GetNextFree(bool nullIfExhausted = false)
        {
            RecyclableObject free = _objects.Find(o => o.IsAvailabe);
            if (free == null)
            {
                if (nullIfExhausted)
                {
                    return null;
                }
                free = CreateObject();
            }
            free.IsAvailabe = false;
            return free.gameObject;
        }

        public static void FreeObject(GameObject gameObject)
        {
            gameObject.GetComponent<RecyclableObject>().IsAvailabe = true;
        }

        public void FreeAllObjects()
        {
            foreach (RecyclableObject obj in _objects)
            {
                obj.IsAvailabe = true;
            }
        }

        public void DestroyAllObjects()
        {
            foreach (RecyclableObject obj in _objects)
            {
                Object.Destroy(obj.gameObject);
            }
            _objects.Clear();
        }

        private RecyclableObject CreateObject()
        {
            GameObject copy = Object.Instantiate(_prefab) as GameObject;
            copy.transform.parent = _parent.transform;
            RecyclableObject obj = copy.GetComponentAndCreateIfNonExist<RecyclableObject>();
            obj.IsAvailabe = true;
            _objects.Add(obj);
            if (_onCreate != null)
            {
                _onCreate(copy);
            }
            return obj;
        }
    }
}
