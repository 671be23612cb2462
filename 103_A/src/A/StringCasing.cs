/*
 * Extension methods that classify a string's letter casing as a COZ value, reapply such a casing,
 * and test for whitespace only.
 */
using System;

namespace A {
	internal static class StringCasing {
		public static COZ GetCasing(this string text) {
			if (string.IsNullOrEmpty(text)) {
				return COZ.O;
			}
			var startsUpper = char.IsUpper(text[0]);
			int lowerCount = 0, upperCount = 0;
			for (int index = 0; index < text.Length; index++) {
				char ch = text[index];
				if (char.IsLower(ch)) {
					lowerCount++;
				}
				if (char.IsUpper(ch)) {
					upperCount++;
				}
			}
			// Checks run in order: no uppercase gives U ("abc", "123"), no lowercase J ("ABC"), a
			// single leading uppercase I ("Abc"), anything else V ("aBc").
			if (upperCount <= 0) {
				return COZ.U;
			}
			if (lowerCount == 0) {
				return COZ.J;
			}
			if (startsUpper && upperCount == 1) {
				return COZ.I;
			}
			return COZ.V;
		}
		public static string ToCasing(this string text, COZ casing) {
			if (string.IsNullOrEmpty(text)) {
				return text;
			}
			switch (casing) {
				case COZ.U:
				case COZ.V:
					return text.ToLowerInvariant();
				case COZ.J:
					return text.ToUpperInvariant();
				case COZ.I:
					return char.ToUpper(text[0]) + text.Substring(1).ToLowerInvariant();
				default:
					return text;
			}
		}
		/// <summary>
		/// An empty string returns true.
		/// </summary>
		public static bool IsAllWhiteSpace(this string text) {
			foreach (var ch in text) {
				if (!char.IsWhiteSpace(ch)) {
					return false;
				}
			}
			return true;
		}
	}
}
