/*
 * Carries the outcome of a purchase, success or fail, together with the product id.
 */
namespace PurchasingManagement
{
    public struct PurchaseEvent
    {
        public enum Status
        {
            Success,
            Fail
        }

        public PurchaseEvent(Status type, string productId)
        {
            this.type = type;
            this.productId = productId;
        }

        /// <summary>
        /// The setters are private, so values are fixed once built, and default(PurchaseEvent) has
        /// Success and a null id.
        /// </summary>
        public Status type { get; private set; }
        public string productId { get; private set; }
    }
}
