/*
 * Immutable pair of integer coordinates with value equality, serialized through its private
 * fields.
 */
using Opencoding.Console;
using System;
using UnityEngine;

namespace PRIDEREN.Model
{
    [Serializable]
    public class Point
    {
        [SerializeField]
        private int _x;

        [SerializeField]
        private int _y;

        public Point()
        { }

        public Point(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public int X
        {
            get { return _x; }
        }

        public int Y
        {
            get { return _y; }
        }


        /// <summary>
        /// Two points are equal when both coordinates match; null or a non-Point argument gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Point other = obj as Point;
            if (other == null)
            {
                return false;
            }
            return X == other.X && Y == other.Y;
        }
        /// <summary>
        /// Built only from X and Y, so equal points always hash alike, as Dictionary and HashSet
        /// require.
        /// </summary>
        public override int GetHashCode()
        {

           return X * 9728 + Y;
        }
    }
}
