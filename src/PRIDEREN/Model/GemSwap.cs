/*
 * Serializable pair of board Points, A and B, naming the two cells of one gem swap.
 */
using UnityEngine;
using System;

namespace PRIDEREN.Model
{
	[Serializable]
	public class GemSwap {
	
		[SerializeField]
		private Point _a;
		
		[SerializeField]
		private Point _b;
	
		public GemSwap() { }
		
		public GemSwap(Point a, Point b)
		{
			_a = a;
			_b = b;
		}
		
		public Point A
		{
			get { return _a; }
			set { _a = value; }
		}
		
		public Point B
		{
			get { return _b; }
			set { _b = value; }
		}
	}
}
