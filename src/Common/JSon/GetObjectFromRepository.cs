/*
 * Produces a typed object from repository JSON by feeding the text from
 * GetJsonStringFromRepository into FromJsonToObject. The online constructor downloads the file and
 * then reads it. The offline constructor reads the same folder and file name without downloading.
 */
using System;
using System.Linq;

using ClonerMetro.Common.Downloader;

namespace ClonerMetro.Common.JSon
{
    public class GetObjectFromRepository<T>
    {
        private T jsonObject;
        public T JsonObject
        {
            get
            {
                return jsonObject;
            }
        }

        public GetObjectFromRepository(string uri, string folderPath, string fileName, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {

            string jsonString = string.Empty;
            try
            {
                // If reading the downloaded text throws, the catch reads the same local path again
                // through the offline route. An empty result stays empty.
                GetJsonStringFromRepository getJsonStringFromRepository = new GetJsonStringFromRepository(uri, folderPath, fileName, serverType, timeoutType);
                //get data from URL
                if (!string.IsNullOrEmpty(getJsonStringFromRepository.JsonString))
                {
                    jsonString = getJsonStringFromRepository.JsonString;
                }
            }
            catch (Exception)
            {
                //Get data from Local 
                jsonString = GetOfflineJsonString(folderPath, fileName);
            }
            finally
            {
                // Runs whether or not the reads succeeded. An empty string fails to parse and
                // leaves JsonObject at default(T).
                jsonObject = new FromJsonToObject<T>(jsonString).JsonObject;
            }
        }

        public GetObjectFromRepository(string folderPath, string fileName)
        {
            string jsonString = string.Empty;
            try
            {
                //get data from Local 
                jsonString = GetOfflineJsonString(folderPath, fileName);
            }

            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs before a read exception propagates, but in that case the caller never
                // receives the instance.
                jsonObject = new FromJsonToObject<T>(jsonString).JsonObject;
            }
        }

        private string GetOfflineJsonString(string folderPath, string fileName)
        {
            string jsonString = string.Empty;
            GetJsonStringFromRepository getJsonStringFromRepository = new GetJsonStringFromRepository(folderPath, fileName);
            if (!string.IsNullOrEmpty(getJsonStringFromRepository.JsonString))
            {
                jsonString = getJsonStringFromRepository.JsonString;
            }
            return jsonString;
        }

    }
}
