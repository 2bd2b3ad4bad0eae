/*
 * Keeps callbacks keyed by sequence number; Pop hands each one back once and forgets it, returning
 * null for unknown numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelegateQueue {

	Dictionary<int, ClientMgr.delReturn> m_data = new Dictionary<int, ClientMgr.delReturn> ();

	public DelegateQueue() {

	}

	public void Init() {
		m_data.Clear ();
	}

	public void Add( int seq, ClientMgr.delReturn del ) {
		// Dictionary.Add throws on a duplicate seq.
		m_data.Add (seq, del);
	}

	public ClientMgr.delReturn Pop(int seq) {
		ClientMgr.delReturn del = null;
		if (m_data.TryGetValue (seq, out del)) {
			m_data.Remove(seq);
			return del;
		} else {
			return null;
		}
	}
}
