/*
 * Runs a GET, or a POST when a form is given, as a coroutine on this MonoBehaviour, so the object
 * must stay active while a request runs. Download returns at once; the coroutine cleans the URL,
 * waits for the WWW, then calls the delegate once with the outcome, the WWW and the caller's
 * delSeq for matching replies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DownLoader : MonoBehaviour {

	public delegate void delReturn ( bool bSuccess, WWW www, int delSeq );
	
	#region Downloader
	public void Download( string strURL, delReturn del, WWWForm form = null, int delSeq = 0 )
	{
		StartCoroutine( download(strURL, del, form, delSeq));
	}
	
	IEnumerator download( string strURL, delReturn del, WWWForm form, int delSeq ) {
	
		strURL = strURL.Replace( @"\", "/" );
		if( strURL.IndexOf("http") >= 0 )
			strURL = strURL.Replace( "///", "//" );

		WWW www = null;
		if( form == null ) www = new WWW(strURL);
		else
			www = new WWW(strURL, form);
		
		yield return www;
		
		// Polls every 0.01 seconds until the request is done or reports an error.
		while (true) {
			
			if( www.isDone ) break;
			
			if( www.error == null ) {
				
			} else {
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}

		// Success means error is null; a null delegate is skipped.
		if( www.error == null ) {

			if( del != null ) del( true, www, delSeq );
			
			yield return null;
		} else {
			if( del != null ) del( false, www, delSeq );
			
			yield return null;
		}
		
		yield return null;
	}
	#endregion Downloader

	public void Download( WWW www, string strURL, delReturn del, WWWForm form = null, int delSeq = 0 )
	{
		StartCoroutine( download(www, strURL, del, form, delSeq));
	}
	
	IEnumerator download( WWW www, string strURL, delReturn del, WWWForm form, int delSeq ) {
		
		strURL = strURL.Replace( @"\", "/" );
		if( strURL.IndexOf("http") >= 0 )
			strURL = strURL.Replace( "///", "//" );
		
		if( form == null ) www = new WWW(strURL);
		else
			www = new WWW(strURL, form);
		
		yield return www;
		
		while (true) {
			
			if( www.isDone ) break;
			
			if( www.error == null ) {
				
			} else {
				break;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
		
		if( www.error == null ) {
			
			if( del != null ) del( true, www, delSeq );
			
			yield return null;
		} else {
			if( del != null ) del( false, www, delSeq );
			
			yield return null;
		}
		
		yield return null;
	}
}
