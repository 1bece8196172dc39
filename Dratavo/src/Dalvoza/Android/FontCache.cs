/*
 * Caches typefaces created from asset files, keyed by asset name, so each font file is loaded
 * once. The lock serializes lookups and inserts across threads.
 */
using System;
using System.Collections;
using Android.Content;
using Android.Graphics;
using Common;

namespace Dalvoza.Android
{
	internal class FontCache
	{
	    public FontCache()
	    {}

		private static Hashtable _cache = new Hashtable();

	    public static Typeface GetFont(string name, Context context)
	    {
	        lock (_cache)
	        {
	            if (!_cache.ContainsKey(name))
	            {
	                try
	                {
                        Typeface typeFace = Typeface.CreateFromAsset(context.Assets, name);
                        _cache.Add(name, typeFace);
                    }
	                catch (Exception e)
	                {
	                    // A failed load is not cached, so the next call retries; this call returns
	                    // null.
	                    MobileLogger.Warn("FontCache->GetFont() raised an exception", e);
	                    return null;
	                }
	            }
	            return (Typeface) _cache[name];
	        }
	    }
	}
}
