/*
 * Uploads an image byte array as a multipart form post to the configured upload endpoint and
 * parses the JSON reply into an ID and a URL. UploadImage sends the session token as a header and
 * blocks on the post. It reports the outcome through its return value, with the parsed
 * ImageUploadResponse as an out parameter. Every failure path returns false, and a null response
 * unless parsing already succeeded.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using static Common.Radium;

namespace Common
{
    public class ImageUploadManager
    {
        private const int ImageUploadTimeout = 90;
        public static Regex ImageRegex = new Regex(@"https:\/\/images(?:\-[a-zA-Z]*).chatimages.example");

        /// <summary>
        /// Returns 20 characters drawn from the 36 uppercase letters and digits. A new Random is
        /// created on each read.
        /// </summary>
        private static string RandomFilename
        {
            get
            {
                var random = new Random();
                return new string
                (
                    Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 20)
                              .Select(s => s[random.Next(s.Length)])
                              .ToArray()
                );
            }
        }

        /// <summary>
        /// request and its Data must be non-null, because the length check runs before the try.
        /// Empty data returns false at once, with a null response.
        /// </summary>
        public static bool UploadImage(ImageUploadRequest request, out ImageUploadResponse response)
        {
            bool success = false;
            response = null;
            if (request.Data.Length <= 0)
                return success;
            try
            {
                using (var httpClient = new HttpClient(new ModernHttpClient.NativeMessageHandler()))
                using (var formData = new MultipartFormDataContent())
                {
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "multipart/form-data");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Accept", "application/json");
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("X-Auth-Token", LoginService.ClientServiceSession.Session.Token);
                    // Allows 90 seconds for the whole upload.
                    httpClient.Timeout = TimeSpan.FromSeconds(ImageUploadTimeout);

                    formData.Add(new StreamContent(new System.IO.MemoryStream(request.Data)), "file", RandomFilename);
                    // .Result blocks the calling thread. A timeout or network failure becomes an
                    // exception, which the catch below logs and turns into false.
                    using (var result = httpClient.PostAsync(ConfigurationManager.CurrentConfiguration.ImageUploadUrl + "/upload/", formData).Result)
                    {
                        // Only status 200 counts as success; other 2xx codes are logged as
                        // failures.
                        if ((int)result.StatusCode == 200)
                        {
                            string json = result.Content.ReadAsStringAsync().Result;

                            if(!string.IsNullOrEmpty(json))
                            {
                                // success is set only after deserialization. If the JSON is
                                // malformed, the catch runs, and response stays null.
                                response = JsonConvert.DeserializeObject<ImageUploadResponse>(json);
                                success = true;
                            }
                            else
                            {
                                MobileLogger.Error("Image upload service returned a empty json response");
                            }                         
                        }
                        else
                        {
                            MobileLogger.Error("Image upload service returned a non-200 response: " + result.StatusCode);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MobileLogger.Error("ImageUploadResponse->UploadImage() raised an exception", e);
            }

            return success;
        }
    }

    public class ImageUploadRequest
    {
        public byte[] Data;
    }

    public class ImageUploadResponse
    {
        /// <summary>
        /// Binds the JSON "ID" and "url" properties to these fields.
        /// </summary>
        [JsonProperty("ID")]
        public string ID;
        [JsonProperty("url")]
        public string Url;
    }
}
