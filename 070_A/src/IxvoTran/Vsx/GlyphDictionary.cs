/*
 * A string-keyed dictionary that also carries an Evaluator and a second, integer-keyed map of the
 * same kind of values, exposed untyped through IGlyphDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
	internal interface IGlyphDictionary {
		IDictionary IdMap { get; }
	}

	internal class GlyphDictionary<T> : Dictionary<string, T>, IGlyphDictionary    {
		Evaluator evaluator;
		Dictionary<int, T> idMap;

		public GlyphDictionary(Evaluator evaluator)
		{
			Evaluator = evaluator;
			IdMap = new Dictionary<int, T>();
		}

		// A collection that contains all values stored in this
		// dictionary, by key and by id.
		public ICollection<T> GetAllGeometries()
		{
			// Values serve as keys, so T's equality decides duplicates and an object held under
			// both a name and an id appears once.
			Dictionary<T, Object> geometries = new Dictionary<T, Object>();

			foreach (T g in this.Values)
				geometries[g] = null;

			foreach (T g in IdMap.Values)
				geometries[g] = null;

			return geometries.Keys;
		}

		public Evaluator Evaluator {
			get { return evaluator; }
			private set { evaluator = value; }
		}

		IDictionary IGlyphDictionary.IdMap {
			get { return IdMap; }
		}

		public Dictionary<int, T> IdMap {
			get { return idMap; }
			private set { idMap = value; }
		}
	 }
}
