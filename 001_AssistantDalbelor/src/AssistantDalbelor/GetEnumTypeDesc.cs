/*
 * Maps an order-status code string to a display label. Codes are matched exactly as strings, and
 * anything unmatched, including null, yields the invalid-status text.
 */
namespace AssistantDalbelor
{
    //
    // Inside static class write all other type of static methods, most likelly converters.
    //
    public static class GetEnumTypeDesc
    {
        public static string GetDescByOrderStatus(string type)
        {
            string Description = null;
            switch (type)
            {
                case "0":
                    Description = "Queued";
                    break;
                // Codes "1" and "2" both return "Filled"; "3" has no case and so falls to the
                // default label.
                case "1":
                    Description = "Filled";
                    break;
                case "2":
                    Description = "Filled";
                    break;
                case "4":
                    Description = "Canceled"; // Canceled
                    break;
                case "5":
                    Description = "Changed"; // Changed
                    break;
                default:
                    Description = "Invalid Order Status";
                    break;
            }
            return Description;
        }
    }
}
