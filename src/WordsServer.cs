/*
 * Fetches word packs and reports the outcome to an IDelegate: GetWords sets a cache search on the
 * WordPacks type with fresh default options, and each request callback logs, then calls the
 * matching delegate method. The failure path discards the error table.
 */
using Evrario;
using Core.Debugging;
using System.Collections;
using UnityEngine;
using Core.Utils;

public class WordsServer : BaseServer {

	IDelegate m_delegate;

	/// <summary>
	/// The delegate also goes to the base constructor through an as cast to RequestBaseBehaviour,
	/// which passes null if the delegate is not one.
	/// </summary>
	public WordsServer (IDelegate myDelegate) : base( myDelegate as RequestBaseBehaviour) {
		m_delegate = myDelegate;
	}

	public void GetWords( int cacheTime = 0) {

		CacheSearchCriteria cacheSearch = new CacheSearchCriteria();
		cacheSearch.type = typeof(DrawItServerObject.WordPacks);
		cacheSearch.includeInServerResponse = false;

		WordsRequest.GetWordPacks(
			new EvrarioRequests.BaseOptions(),
			cacheSearch,
			GetWordsFailCallback,
			GetWordsSuccessCallback,
			GetWordsCacheCallback
		);
	}

	void GetWordsCacheCallback( ResponseObjectHandler objHandler) {
		Debugger.Log( "GetWordsCacheCallback", Debugger.Severity.MESSAGE, 19);
		m_delegate.GetWordsCacheSuccess(objHandler);
	}

	void GetWordsSuccessCallback( ResponseObjectHandler objHandler) {
		Debugger.Log( "GetWordsSuccessCallback", Debugger.Severity.MESSAGE, 19);
		m_delegate.GetWordsSuccess(objHandler);
	}

	void GetWordsFailCallback( Hashtable errorTable) {
		Debugger.Log( "GetWordsFailCallback", Debugger.Severity.MESSAGE, 19);
		m_delegate.GetWordsFail();
	}

	public interface IDelegate {
		void GetWordsCacheSuccess( ResponseObjectHandler objHandler);
		void GetWordsSuccess( ResponseObjectHandler objHandler);
		void GetWordsFail();
	}
}
