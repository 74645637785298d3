using System;

namespace ElvoBex
{
    /// <summary>
    /// 网络账户
    /// </summary>
    public class NetworkUser
    {
        public NetworkUser() { }

        /// <summary>
        /// 网络
        /// </summary>
        public string network { set; get; }

        /// <summary> 网络id </summary>
        public string id { set; get; }

        /// <summary> 昵称 </summary>
        public string name { set; get; }

        /// <summary> 头像 </summary>
        public string avaterUrl { set; get; }

        public string token { set; get; }
    }

    public class BillingResult
    {
        public BillingResult() { }

        public string result { set; get; }

        public string orderId { set; get; }

        public string productId { set; get; }

        public string pid { set; get; }

    }
}
