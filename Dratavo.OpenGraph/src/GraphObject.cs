using System;
using System.Collections.Generic;

namespace Dratavo.OpenGraph
{
    public class GraphObject
    {
        public string Title;
        public string Type;
        public string Url;
        public List<string> ImageUrls = new List<string>();

        public GraphObject(string url) => Url = url;
        
        //Mininum Requirements to return from deserializer for each request, some properties are not required by the opengraph standard
        public bool HasPropertiesFilled => (!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(Type));
        public bool HasImages => (ImageUrls != null && ImageUrls.Count > 0);
    }
}
