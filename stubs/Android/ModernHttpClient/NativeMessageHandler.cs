// Stands in for ModernHttpClient's NativeMessageHandler (the platform HTTP stack): .NET's own handler.
namespace ModernHttpClient
{
	public class NativeMessageHandler : System.Net.Http.HttpClientHandler
	{
	}
}
