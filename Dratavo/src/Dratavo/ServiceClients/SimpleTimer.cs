/*
 * Times a block of code: the constructor starts a stopwatch, and Dispose stops it and logs the
 * labelled elapsed milliseconds, which are dropped when no log provider is set.
 */
using System;
using System.Diagnostics;


namespace Dratavo.ServiceClients
{
    class SimpleTimer : IDisposable
    {
        readonly Stopwatch _sw;
        readonly string _description;
        
        
        public SimpleTimer (string category, string description) {
            _sw = Stopwatch.StartNew ();
            // No space follows the bracketed category, so "Http" and "GET x" give "[Http]GET x".
            _description = $"[{category}]" + description;
        }


        public void Dispose () {
            _sw.Stop ();

            ServicesConfiguration.LogInfo (_description + $": {_sw.ElapsedMilliseconds} ms");
        }
    }
}
