/*
 * Immutable pair of an order id and a PlayFab PaymentOption, both set only through the
 * constructor.
 */
using PlayFab.ClientModels;
using UnityEngine;

namespace Fentaza.Economy {
    public class PFPayment
    {
        public PFPayment(
            string orderId,
            PaymentOption paymentOption
        ) {
            this.OrderId = orderId;
            this.PaymentOption = paymentOption;
        }

        public string OrderId { get; }

        public PaymentOption PaymentOption { get; }
    }
}
