/*
 * Recycles instances of a poolable class. Get returns a queued instance, or a new one when the
 * queue is empty, and Put queues returned instances up to 100, dropping extras. Instances come
 * back in whatever state they were put in.
 */
using System;
using System.Collections.Generic;

namespace PRIDEREN
{
    public class ObjectPool<T> where T: class, IPoolable, new()
    {
        private const int kMaxObjects = 100;

        private Queue<T> _pool = new Queue<T>();

        public T Get()
        {
            T obj;
            if (_pool.Count < 1)
            {
                obj = Activator.CreateInstance(typeof(T)) as T;
            }
            else
            {
                obj = _pool.Dequeue();
            }
            return obj;
        }

        public void Put(T obj)
        {
            if (_pool.Count < kMaxObjects)
            {
                _pool.Enqueue(obj);
            }
        }
    }
}
