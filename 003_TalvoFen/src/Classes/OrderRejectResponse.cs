namespace TalvoFen.Classes
{
    /*
     "r":1
    ,"w":null
    ,"t":"Ack_MRKT_ORDERS"
    ,"d":{"HOUSE_ORDER_ID":"288-098"
     ,"msg":"ERROR: Maximum allowed order quantity is 2"
     }
    */
    public class OrderRejectResponse
    {
        public string t { get; set; }
        public OrderRejectResponseData d { get; set; }
    }


    public class OrderRejectResponseData
    {
        public string HOUSE_ORDER_ID { get; set; }
        public string msg { get; set; }
    }
}
