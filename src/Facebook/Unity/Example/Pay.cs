/*
 * An example menu that draws a product text field and a Call Pay button. The button calls
 * FB.Canvas.Pay with action "purchaseitem", quantity 1 and HandleResult as the callback.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        /// <summary>
        /// Whatever was typed is passed to Pay unchanged, even when it is empty.
        /// </summary>
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);
            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FB.Canvas.Pay(
                   this.payProduct,
                   "purchaseitem",
                   1,
                   null,
                   null,
                   null,
                   null,
                   null,
                   this.HandleResult);
        }
    }
}
