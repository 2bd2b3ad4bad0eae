/*
 * Orders candy goods ascending by m_sortSeq: 3 against 5 gives -2, so 3 comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CandyGoodsListSort : IComparer<CandyGoods> {
		public int Compare(CandyGoods a, CandyGoods b) {
		
		return (a.m_sortSeq - b.m_sortSeq);
		
	}

}
