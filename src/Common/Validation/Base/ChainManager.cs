using System;
using System.Collections.Generic;

namespace ClonerMetro.Common.Validation.Base
{
    public class ChainManager<T>
    {
        private readonly List<IChainHandler<T>> handlers = new List<IChainHandler<T>>();

        public ChainManager<T> Add(IChainHandler<T> handler)
        {
            handlers.Add(handler);
            return this;
        }

        public void ProcessRequest(T requestData, out List<Exception> errorMessages)
        {
            errorMessages = new List<Exception>();
            foreach (IChainHandler<T> handler in handlers)
            {
                try
                {
                    handler.ProcessRequest(requestData);
                }
                catch (Exception ex)
                {
                    errorMessages.Add(ex);
                }
            }
        }
    }
}
