/*
 * Applies a character XML reply to this object: currency and item counts go into AssetInfo and
 * ItemAsset, flags into bool fields, push options into the Setting singleton and the message box
 * count into GlobalMgr. Server times are shifted onto the local clock by the server_now_time
 * offset, so the order of tags in the XML matters. Settings are saved once, after all nodes are
 * read.
 */
using UnityEngine;
using System;
using System.Xml;

/*
 * 
 * 캐릭터가 가지는 
 * 1) 재화 정보 : 하트 < 달러 == 코인 == 돈으로 구매한는 아이템 
 * 2) 게임 정보 : VIP, Daily, Cleared
 * 3) 아이템 리스트 : 폭발기, 장착품, Hidden
 **/

public class CharacterInfo
{
    public string       m_characterNo;	    // 1:기본1(어벤저스),2:기본2(해적),3:한국,4: 일본,5: 미국,6:DC코믹스,7:마법,8:해리포터,9:클래식
	public int			m_maxScore = 0;				// 1레벨 만점 
	public bool		    m_needShowTutorial = false;	// 튜토리얼 필요 확인
	public bool		    m_needReview = false;	// 리뷰 필요 확인
	public bool		    m_showSuperinvite = false;	// 슈퍼 친구 초대 UI 보여지는지
	public int          m_smsInviteCount = 0;   //SMS 초대 가능 횟수
	public int          m_freeFriendItemCount = 0;  // 유파 무료 전송 가능 횟수
	public ItemAsset	m_itemAsset = new ItemAsset();
	public AssetInfo	m_assetInfo = new AssetInfo();  

    // Set Character
    public bool SetCharacter( XmlNodeList nodes )
    {
		
		Setting setting = Setting.instance;
	
		// Defaults to local now, so without server_now_time every offset below is zero.
		DateTime serverNow = System.DateTime.Now;
	
		foreach(XmlNode node in nodes){
			switch(node.Name) {

				case "friend_free_invite_count":
				m_freeFriendItemCount = Tools.GetIntVal(node, 0);
				break;

				case "sms_friend_request_count":
				m_smsInviteCount = Tools.GetIntVal(node, 0);
				break;

				case "super_friend_request_tag":
				// Only the exact string "Y" gives true; any other value gives false.
				m_showSuperinvite = Tools.GetStringVal(node) == "Y";
				break;      
			 
			 
			case "character_no":
				m_characterNo = Tools.GetStringVal(node);
				break;      



				/// [재화 정보]
			case "gem":	// 달러 Cash			  
				m_assetInfo.m_cash = Tools.GetIntVal(node, 0);
				break;     
			case "coin":			  
				m_assetInfo.m_coin = Tools.GetIntVal(node, 0);
				break;    
			case "life":			 
				m_assetInfo.m_life = Tools.GetIntVal(node, 0);
				break;      
			case "last_charge_time":    // 마지막 하트 충전 시각       
				// DateTime.Parse throws on an unreadable string, and nothing here catches it, so
				// the exception leaves SetCharacter.
				m_assetInfo.m_lastRechargeTime = DateTime.Parse(Tools.GetStringVal(node));
				break; 


				/// [리셋 아이템]
			case "item_00_count":		
				m_itemAsset.ITEM[0].m_count = Tools.GetIntVal(node, 0);
				break;      
			case "item_01_count":		
				m_itemAsset.ITEM[1].m_count = Tools.GetIntVal(node, 0);
				break;      
			case "item_02_count":		
				m_itemAsset.ITEM[2].m_count = Tools.GetIntVal(node, 0);
				break;      
			// Items 03 and 04 are stored in AssetInfo rather than in ItemAsset.ITEM.
			case "item_03_count":		
				m_assetInfo.m_vip = Tools.GetIntVal(node, 0);
				break;      
			case "item_04_count":		
				m_assetInfo.m_accept = Tools.GetIntVal(node, 0);
				break;  
				
			case "item_04_free_count":		
				m_assetInfo.m_free_accept = Tools.GetIntVal(node, 0);
				break;  
				
			case "daily_reward_count":		
				m_assetInfo.m_daily_reward_count = Tools.GetIntVal(node, 0);
				break;  

			case "item_08_count":		
				m_assetInfo.m_candy = Tools.GetIntVal(node, 0);
				break;  

				
			case "max_score":		
				m_maxScore = Tools.GetIntVal(node, 0);
				break;  
				
			case "server_now_time":		
				serverNow = DateTime.Parse(Tools.GetStringVal(node));
                
				// Adds local time minus server time: a server time of 12:00 with a local time of
				// 12:05 moves an 11:50 recharge time to 11:55. This shifts only a last_charge_time
				// read earlier; one that arrives after this tag is stored unshifted.
				m_assetInfo.m_lastRechargeTime += System.DateTime.Now - serverNow;
				
				break;      
			  case "message_box_count":
			   		GlobalMgr.instance.m_msgBoxList.m_showCount = Tools.GetIntVal(node, 0);
			   	break;

	
			  case "tutorial_tag":
				m_needShowTutorial = Tools.GetStringVal(node) == "Y";
				break;
			  case "review_tag":
				m_needReview = Tools.GetStringVal(node) == "Y";
				break;
	
			  case "push_tag":
				setting.m_messageAll = Tools.GetStringVal(node) == "Y"?1:0;
				break;
			  case "chat_push_tag":
				setting.m_messageChat = Tools.GetStringVal(node) == "Y"?1:0;
				break;
			case "period_item_list_info":
				foreach(XmlNode node1 in node.ChildNodes){
        			switch(node1.Name){
        				case "period_item_info":
							foreach(XmlNode node2 in node1.ChildNodes){
            					switch(node2.Name){
            					
									case "PERIOD_ITEM_INFO":
										// Reset for each entry, so an end_time that comes before
										// item_group, or has no item_group, is stored at index 0.
										int val = 0;
										
										foreach(XmlNode node3 in node2.ChildNodes){
											switch(node3.Name){
											
											case "item_group":
												val = Tools.GetIntVal(node3, 0);
                    							break;
											case "end_time":
												// Groups outside ITEM_PERIOD are skipped without
												// error.
												if(val >= 0 && val < ((System.Collections.ICollection)m_itemAsset.ITEM_PERIOD).Count) {
													m_itemAsset.ITEM_PERIOD[val].m_count = 1;	// 아이템이 있으니까
													// Uses the same offset, taken from whatever
													// server_now_time has been read so far.
													m_itemAsset.ITEM_PERIOD[val].m_periodEndTime = DateTime.Parse(Tools.GetStringVal(node3)) + (System.DateTime.Now - serverNow);
												}
											break;
											
											}                    							
										}
										
									break;
									
									}
                				}
							
        				break;
        				
        				}
					}
				break;
			}
		}	
		// Runs even when no push tag was present.
		setting.Save();
			
		// Always true; failures surface only as exceptions.
		return true;
    }
	
	
}
