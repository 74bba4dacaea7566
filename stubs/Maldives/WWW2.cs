// Stand-in for the maker's WWW2: an HTTP request over UnityEngine.WWW, queued until WWW2Manager starts it.
// Requests wait in WWW2.instances (weakly held) so that they go out one at a time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WWW2
{
	/// <summary>Every request not yet disposed, oldest first; WWW2Manager starts them in turn.</summary>
	public static List<WeakReference> instances = new List<WeakReference>();

	/// <summary>The running request, null until Begin.</summary>
	public WWW www;

	/// <summary>Called by the owner (not by WWW2) once isDone is true.</summary>
	public Action<WWW2> resultDelegate;

	readonly string _url;
	readonly byte[] _postData;
	readonly WeakReference _entry;

	public WWW2(string url) : this(url, null, null) { }

	public WWW2(string url, Action<WWW2> callback) : this(url, null, callback) { }

	/// <summary>A POST with the given body.</summary>
	public WWW2(string url, byte[] postData) : this(url, postData, null) { }

	public WWW2(string url, byte[] postData, Action<WWW2> callback)
	{
		_url = url;
		_postData = postData;
		resultDelegate = callback;
		_entry = new WeakReference(this);
		instances.Add(_entry);
	}

	/// <summary>Sends the request (a GET, or a POST when a body was given).</summary>
	public void Begin()
	{
		if (www == null)
			www = _postData == null ? new WWW(_url) : new WWW(_url, _postData);
	}

	/// <summary>True once the request has ended, with a reply or with an error.</summary>
	public bool isDone { get { return www != null && www.isDone; } }

	/// <summary>The failure text once ended; null while waiting or on success.</summary>
	public string error { get { return isDone ? www.error : null; } }

	/// <summary>The reply body once ended.</summary>
	public string text { get { return isDone ? www.text : null; } }

	/// <summary>Leaves the queue and drops the request.</summary>
	public void Dispose()
	{
		instances.Remove(_entry);
		www = null;
	}
}
