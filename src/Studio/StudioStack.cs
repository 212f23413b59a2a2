/*
 * Last-in-first-out stack backed by a List whose end is the top, so Push and Pop both work at the
 * list tail. Pop and Peek on an empty stack return default(T) instead of throwing, which looks the
 * same as a stored default value.
 */
namespace  Studio {
    using System.Collections.Generic;
    using UnityEngine;

    public class StudioStack<T> {

        private List<T> items = new List<T>();

        public StudioStack() {
        }

        public void Push(T item){
            items.Add(item);
        }

        public T Pop(){
            if (!IsEmpty()) {
                T item = items [items.Count - 1];
                items.RemoveAt(items.Count -1);
                return item;
            } else {
                return default(T);
            }

        }

        public T Peek(){
            if (!IsEmpty ()) {
                return items [items.Count - 1];
            } else {
                return default(T);
            }
        }

        /// <summary>
        /// Removes the first match counted from the bottom, which may not be the top, and does
        /// nothing when the item is absent.
        /// </summary>
        public void Remove (T item){
            items.Remove (item);
        }

        public bool IsEmpty(){
            return items.Count == 0;
        }

        public int Size(){
            return items.Count;
        }

        public bool Contains(T item) {
            return items.Contains(item);
        }
    }
}
