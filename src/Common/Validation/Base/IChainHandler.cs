namespace ClonerMetro.Common.Validation.Base
{
    public enum HandlerResult
    {
        CHAIN_DATA_HANDLED,
    }

    public interface IChainHandler<T>
    {
        HandlerResult ProcessRequest(T requestData);
    }
}
