using System;
using UnityEngine;

namespace GALROTEC.Flow
{
	[Serializable]
	public class Overridable<T> where T : struct
	{
		[SerializeField]
		private T _value;

		public Overridable()
		{

		}

		/// <summary>
		/// Overriding value of T, returned instead of the serialized value when set.
		/// </summary>
		public T? Override 
		{ 
			// Unity does not serialize properties, so Override is never saved with the asset.
			get; 
			set;
		}

		public T Get()
		{
			if (Override.HasValue)
				return Override.Value;

			return _value;
		}

        /// <summary>
        /// This changes only the serialized value. An active Override still wins in Get.
        /// </summary>
        public void Set(T data)
        {
            _value = data;
        }
	}
}
