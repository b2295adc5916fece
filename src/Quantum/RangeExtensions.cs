/*
 * Adds extension helpers to Unity's Range for its last index and a half-open membership test.
 */
using UnityEngine.SocialPlatforms;
using System;
using Range = UnityEngine.SocialPlatforms.Range;

namespace Quantum
{
	internal static class RangeExtensions
	{

		public static int Last(this Range range) {
			if (range.count == 0) {
				throw new InvalidOperationException("Empty range has no to()");
			}
			// For from 3 and count 4 this yields 6; Contains likewise treats from + count as just
			// outside.
			return range.from + range.count - 1;
		}

		public static bool Contains(this Range range, int num) {
			return num >= range.from && num < range.from + range.count;
		}		

	}
}
