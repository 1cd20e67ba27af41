/*
 * Carries a single response string, set through the constructor.
 */
namespace ZalraNix
{
    public struct CallbackResponseStruct
    {
        public string Response;

        public CallbackResponseStruct(string response)
        {
            Response = response;
        }
    }
}
