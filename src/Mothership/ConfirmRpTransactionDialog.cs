/*
 * Unity component that writes a cost as decimal text into its RPCost label, then activates its
 * GameObject; Hide deactivates it again.
 */
using UnityEngine;
namespace Mothership
{
    public class ConfirmRpTransactionDialog : MonoBehaviour
    {
        public UILabel RPCost;

        public void Show(uint cost)
        {
            RPCost.text = cost.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
