/*
 * Immutable pair of integers used as a value key. Equality compares both parts, and the hash is
 * their sum, so (1,2) and (2,1) share a hash but stay unequal.
 */
namespace IxvoTran.Spreadsheet
{
	internal struct IndexPath
	{
		public IndexPath(int index1, int index2)
		{
			m_1 = index1;
			m_2 = index2;
		}

		public override string ToString()
		{
			return string.Format(StringTables.Shared[15008] , m_1, m_2);
		}

		public override int GetHashCode()
		{
			return m_1.GetHashCode() + m_2.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if(!(obj is IndexPath)) return false;
			IndexPath path = (IndexPath)obj;
			return m_1 == path.m_1 && m_2 == path.m_2;
		}

		public int Index1
		{
			get { return m_1; }
		}

		public int Index2
		{
			get { return m_2; }
		}

		private int m_1, m_2;
	}
}
