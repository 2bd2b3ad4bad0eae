using UnityEngine;
using System;

/*
 * 
 * 가격 : 하트(Life), 달러(Cash), 골드(Coin)
 * 회복제(Vip), 라이트닝(Boost)
 * 보조도구 3종
 * 폭탄 : Force, Cross, Hammer
 * Hidden : 선물상자, 복주머니
 * 
 **/

public class AssetInfo
{
	/// <summary>
	/// Plain holder for one character's currencies and counts, filled by CharacterInfo.SetCharacter
	/// from the server reply.
	/// </summary>
	public int	m_life;							// 하트
	public int	m_cash;							// 달러
	public int	m_coin = 0;						// 골드
	
	public int	m_vip = 0;						// 회복제
	/// <summary>
	/// Read from item_04_count. The free amount is kept apart in m_free_accept.
	/// </summary>
	public int	m_accept = 0;					// 라이트닝.
	
	public int	m_free_accept = 0;				// 라이트닝 무료
	
	public int	m_daily_reward_count = 0;		// 일일 출석 체크 횟수
	
	public int 	m_candy = 0;					// 사탕

	/// 충전 하기 직전까지의 기록
	/// 1. 최소값 : 지금으로부터 리셋타임	
	public DateTime m_lastRechargeTime = DateTime.Parse("2013-07-11 18:28:31.783");
}
