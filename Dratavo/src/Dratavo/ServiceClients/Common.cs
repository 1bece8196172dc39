/*
 * Declares the two dependencies handed to the service clients: a log sink with an info method, an
 * error method and two warning overloads, and a source that returns a token string.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;

namespace Dratavo.ServiceClients
{
    public interface IServicesLogProvider
    {
        void Info(string message);
        void Error(Exception ex, string message = null);
        void Warn(string message = null);
        void Warn(Exception ex, string message = null);
    }

    public interface IServicesTokenProvider
    {
        string GetToken();
    }
}
