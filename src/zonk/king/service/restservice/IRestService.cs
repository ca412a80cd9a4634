/*
 * Declares HTTP requests through Unity's WWW: a POST with form fields, GETs with or without a data
 * dictionary, and a texture download, each reporting through a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.zonk.king.service.restservice
{
public interface IRestService
{
	void Post(string url, Dictionary<string,string> post, Action<WWW> complete);
	void Get(string url, Dictionary<string, string> data, Action<WWW> complete);
	void Get(string url, Action<WWW> complete);
	void GetTexture(string url, Action<Texture2D> complete);
}
}
