/*
 * Keeps a list of remote postcard requests, each with a bundle address, a show window, a screen
 * location and shown and pending flags. On startup it asks the postcard server for data; the
 * success handler adds requests and then restores the shown flags from save data. TryToShowMessage
 * starts downloads for eligible requests. The first one is displayed under the given parent, and
 * each finished download clears its pending flag. Displayed postcards are marked shown and saved,
 * and closing one deletes its bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanneVik;

using Evrario;
using Core.AssetDownload;
using Core.Utils;

namespace UI
{
	public class PostcardManager : MonoSingleton<PostcardManager>, PostcardServer.IDelegate
	{
		public enum Location
		{
			NONE, BOOT, RESET, AFTER_PLAY, BEFORE_PLAY, ANY
		};
	

	    const string POSTCARD_ASSET_NAME = "Main";
	    const string POSTCARD_ASSET_TYPE = "DEFAULT";
	    /// <summary>
	    /// Timeout passed with every bundle fetch.
	    /// </summary>
	    const float FETCH_TIMEOUT = 0.5f;
	    const string S3_URL = "https://s3-eu-west-1.amazonaws.com/ellavio-dev/";

	    /// <summary>
	    /// Holds at most one request per full address; AddPostcardRequest enforces this, and the
	    /// save table depends on it.
	    /// </summary>
	    private List<PostcardRequest> m_requestList = new List<PostcardRequest>();

		protected override void Init()
		{
		    FetchPostcardsData();
		}
	
		
		// -----------------------------------------------------------
		// main functions
		// -----------------------------------------------------------


		private PostcardRequest GetRequestByURL( string url )
		{
			for( int i = 0; i < m_requestList.Count; ++i ) {
				PostcardRequest request = m_requestList[i];
				if( string.Compare(request.assetBundleURL, url) == 0 ) {
					return request;
				}
			}
			return null;
		}



		
		
		// -----------------------------------------------------------
		// REQUESTS SENT AT DIFFERENT TIMES
		// -----------------------------------------------------------

		public void TryToShowMessage( Location location, Transform parent )
		{
			int numLoading = 0;
			for( int i = 0; i < m_requestList.Count; ++i ) {
				PostcardRequest request = m_requestList[i];
				if(!request.alreadyShown && !request.fetchPending) {
					if( request.location == Location.ANY || request.location == location) {
	                    long timeNow = Date.GetEpochTimeMills();
	                    if(timeNow > request.showTime && timeNow < request.expiryTime) {
	                        // Marking pending stops a second call from fetching the same request
	                        // again before its callbacks run.
	                        request.fetchPending = true;
	                        if(numLoading == 0) {
	                            request.requestedParent = parent;
		                        MonoSingleton<AssetDownloadManager>.Instance.FetchAsset( request.assetBundleURL, POSTCARD_ASSET_TYPE, FETCH_TIMEOUT,
		                                                  POSTCARD_ASSET_NAME, LoadAssetSuccessDisplay, LoadFailure, AssetBundleLoadingMode.SEPARATE );
	                        } else {
		                        MonoSingleton<AssetDownloadManager>.Instance.FetchAsset( request.assetBundleURL, POSTCARD_ASSET_TYPE, FETCH_TIMEOUT,
		                                                  POSTCARD_ASSET_NAME, LoadAssetSuccessDoNothing, LoadFailure, AssetBundleLoadingMode.SEPARATE );
	                        }
	                        ++numLoading;
	                    }
	                }
				}
			}
		}

	    private void LoadAssetSuccessDisplay( string url, UnityEngine.Object ob ) {
	        // LOAD SUCCESSFUL, CREATE THE OBJECT FROM THE PREFAB
	        GameObject postcardObject = (GameObject)ob;
	
			// Pending is cleared before the null check, so a null asset still lets the request be
			// tried on a later call.
			ClearRequestPending(url);
	        if(postcardObject == null) {
	            return;          
	        }
	
			PostcardRequest request = GetRequestByURL(url);
			if(request != null) {
				ShowPostcard ( url, postcardObject, request.requestedParent );
				// Shown is set and saved only after a postcard is actually created, so a request
				// found missing here is not marked.
				request.alreadyShown = true;
				SaveState();
			}
	    }
		
	    private void LoadAssetSuccessDoNothing( string url, UnityEngine.Object ob ) {
			ClearRequestPending(url);
		}

	    private void LoadFailure( string url ) {
			ClearRequestPending(url);
	    }

		private void ClearRequestPending( string url ) {
			PostcardRequest request = GetRequestByURL(url);
			if (request != null) {
				request.fetchPending = false;
			}
		}
		
	    private void ShowPostcard ( string url, GameObject postcardObject, Transform parent )
	    {
			GameObject postCardGO = GameObject.Instantiate(postcardObject, parent);

	        Postcard postcard = postCardGO.GetComponent<Postcard>();
	        postcard.Init(url, PostcardClosed);
	    }
		
		/// <summary>
		/// Runs for Continue and for every other button; buttonId is not used here.
		/// </summary>
		private void PostcardClosed(string url, string buttonId){
		    // deletion and unload is already handled in asset download manager,
		    // but we need to delete now so we can get the next offer.
			MonoSingleton<AssetDownloadManager>.Instance.DeleteAssetBundle( url, AssetBundleLoadingMode.SEPARATE );
		}


		// -----------------------------------------------------------
		// SAVING AND LOADING STATES
		// -----------------------------------------------------------

		private void SaveState(){
		    Hashtable table = new Hashtable();
			for(int i=0;i<m_requestList.Count;++i) {
			    table.Add( m_requestList[i].assetBundleURL, m_requestList[i].alreadyShown );   
			}
			string json = JSON.JsonEncode(table);
			SaveDataManager.SetString( "already_seen", json );	
		}
		
		/// <summary>
		/// Saved entries whose address is not in the current list are ignored, so it must run after
		/// the requests are added, as GetPostcardsSuccess does.
		/// </summary>
		private void LoadState(){
			string json = SaveDataManager.GetString( "already_seen" );
			if( json != null ) {
			    Hashtable table = JSON.JsonDecode(json) as Hashtable;
			    foreach( DictionaryEntry entry in table ) {
					PostcardRequest request = GetRequestByURL((string)entry.Key);
					if (request != null) {
						request.alreadyShown = (bool)entry.Value; 
					}
			    }
			}
		}




		// -----------------------------------------------------------
		// NETWORK
		// -----------------------------------------------------------



		public void FetchPostcardsData()
		{
			PostcardServer server = new PostcardServer( this );
			server.GetPostcards();
		}
		
		class PostcardRequest
		{
			public PostcardRequest(string url, long showTime, long expiryTime, Location location ) {
				m_assetBundleURL = url;
				m_showTime = showTime;
				m_expiryTime = expiryTime;
				m_location = location;
				m_alreadyShown = false;
				m_fetchPending = false;
			}

			string m_assetBundleURL;
			long m_showTime;
			long m_expiryTime;
			bool m_alreadyShown;
			Location m_location;
			bool m_fetchPending;
			Transform m_requestedParent;

			public string assetBundleURL{
				get{ return m_assetBundleURL; }
			}

			public long showTime{
				get{ return m_showTime; }
			}

			public long expiryTime{
				get{ return m_expiryTime; }
			}

	
			public Location location{
				get{ return m_location; }
			}

			public bool alreadyShown{
				get{ return m_alreadyShown; }
				set{ m_alreadyShown = value; }
			}

			public Transform requestedParent{
				get{ return m_requestedParent; }
				set{ m_requestedParent = value; }
			}

			public bool fetchPending{
				get{ return m_fetchPending; }
				set{ m_fetchPending = value; }
			}
			
		}


		/// <summary>
		/// A request whose full address is already listed is skipped, so refetching keeps the
		/// existing flags.
		/// </summary>
		void AddPostcardRequest( PostcardData data )
		{
			// make sure the url is set (doesnt send fullpath from server)
			string url = FullPath (data.unityAssetBundleURL);

			for( int i=0;i<m_requestList.Count;++i){
				if( string.Compare(m_requestList[i].assetBundleURL, url) == 0 ) {
					return;
				}
			}

			// set the location from the string, generate time from dates
			Location location;
			// Matching is case-sensitive against the enum names; NONE, ANY and any unknown string
			// all become ANY.
			if( string.Compare(data.location, Location.BEFORE_PLAY.ToString() ) == 0) {
				location = Location.BEFORE_PLAY;
			} else if( string.Compare(data.location, Location.AFTER_PLAY.ToString() ) == 0) {
				location = Location.AFTER_PLAY;
			} else if( string.Compare(data.location, Location.BOOT.ToString() ) == 0) {
				location = Location.BOOT;
			} else if( string.Compare(data.location, Location.RESET.ToString() ) == 0) {
				location = Location.RESET;
			} else {
				location = Location.ANY;
			}
			long showTime = data.periodStart;
			long expiryTime = data.periodEnd;

			// create
			PostcardRequest request = new PostcardRequest( url, showTime, expiryTime, location );
			m_requestList.Add(request);
		}

		/// <summary>
		/// The server sends only the file name, so the base address is prepended here.
		/// </summary>
		private string FullPath( string fileName )
		{
			return S3_URL + fileName;
		}


		// PostcardServer Delegate handling
		public void GetPostcardsSuccess( ResponseObjectHandler objHandler )
		{
			string[] IDs = objHandler.GetOrder();
			for(int i=0;i<IDs.Length;++i) {
				PostcardData data = objHandler.GetHit<PostcardData>( IDs[i] );
				AddPostcardRequest(data);
			}
			LoadState();
		}

		/// <summary>
		/// Failure is ignored; the list stays as it was, and no retry is made here.
		/// </summary>
		public void GetPostcardsFail( Hashtable error )
		{
		}
		
	}

}
