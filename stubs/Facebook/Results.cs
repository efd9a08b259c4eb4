// Stand-in for the Facebook SDK's result types (IResult, IGraphResult, ILoginResult).
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Has no RawResult or Cancelled, unlike the Facebook SDK's IResult.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    class GraphResult : IGraphResult, ILoginResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }

        public GraphResult(Dictionary<string, object> answer, string error)
        {
            Error = error;
            ResultDictionary = answer;
        }
    }
}
