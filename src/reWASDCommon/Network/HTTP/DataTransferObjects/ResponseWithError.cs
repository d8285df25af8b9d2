/*
 * A response with a boolean result and optional error text. True and False are shared static
 * instances with Result preset and ErrorText left null.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
	public class ResponseWithError
	{
        public bool Result { get; set; }

        public string ErrorText { get; set; }

        public static ResponseWithError True = new ResponseWithError { Result = true };
        public static ResponseWithError False = new ResponseWithError { Result = false };
	}
}
