/*
 * Builds a GET request for the drawit/template endpoint with disk caching and the caller's cache
 * search criteria, lets the options add their arguments, then queues it on the shared Server under
 * the options' request group and cache timeout.
 */
using Evrario;
using EvrarioRequests;
using LanneVik;
using System;
using System.Collections;
using Core.Debugging;

public static class WordsRequest {

	public static void GetWordPacks( BaseOptions options, CacheSearchCriteria cacheSearchHit, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback) {

		var request = new Request{
			method				= "GET",
			endpoint			= "drawit/template",
			cacheToDisk			= true,

			hitCacheSearch		= cacheSearchHit,
		};
		options.UpdateArgs( request.requestData.args );

		var group = options.requestGroupId;
		Core.Utils.MonoSingleton<Server>.Instance.QueueRequest( request, group, errorCallback, successCallback, cacheCallback, options.cacheTimeOut );
	}
}
