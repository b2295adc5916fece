/*
 * A base cell component that records its row and data and names its reuse identifier.
 */
using UnityEngine;

namespace Quantum
{
	public class TableViewCell : MonoBehaviour { 

		public int rowNum { get; protected set; }
		public object cellData { get; protected set; }
		/// <summary>
		/// By default the identifier is the runtime class name, so subclasses differ automatically.
		/// </summary>
		public virtual string reuseIdentifier { get { return GetType().Name; } }

		public virtual void SetData(int index, object data) {
			rowNum = index;
			cellData = data;
		}
	}
}
