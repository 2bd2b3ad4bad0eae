/*
 * Each frame, adds lives to the player from the time elapsed since the last recharge, caps the
 * total at five, and moves the last recharge time forward by whole recharge periods only.
 */
using UnityEngine;

public class LifeMgr : MonoBehaviour
{
    UserInfo m_myInfo;
    CharacterInfo m_myCharInfo;
    void Start()
    {
        m_myInfo = GlobalMgr.instance.m_myInfo;
        m_myCharInfo = GlobalMgr.instance.m_myCharInfo;
    }

    void Update()
    {
        if (AddRechargedLife())
        {
        }
    }

    bool AddRechargedLife()
    {
        if (m_myCharInfo.m_assetInfo.m_life >= 5)
        {
            return false;
        }

        int nRechargeTime = Config.instance.LIFE_RECHARGE_TIME;
        
        int nElapse = Life.GetElapseTime(m_myCharInfo);
        if (nElapse < nRechargeTime)
        {
            return false;
        }

        if(nElapse <= 0)
        {
            return false;
        }

        //추가해야할 생명력
        int nAddLife = nElapse / Config.instance.LIFE_RECHARGE_TIME;

        m_myCharInfo.m_assetInfo.m_life += nAddLife;

        if (m_myCharInfo.m_assetInfo.m_life > 5)
        {
            m_myCharInfo.m_assetInfo.m_life = 5;
        }

        // The stamp moves by whole periods so the leftover time counts toward the next life: with
        // a 300 s period and 650 s elapsed, 2 lives are added and the stamp moves 600 s, leaving
        // 50 s.
        int nAddSec = nAddLife * nRechargeTime;
        m_myCharInfo.m_assetInfo.m_lastRechargeTime = m_myCharInfo.m_assetInfo.m_lastRechargeTime.AddSeconds(nAddSec);

        return true;
    }
}
