/*
 * Unity component that writes a cost as decimal text into its GCCost label and shows it by
 * activating its own GameObject; Hide deactivates it.
 */
using UnityEngine;
namespace Mothership
{
    public class ConfirmGcTransactionDialog : MonoBehaviour
    {
        public UILabel GCCost;

        public void Show(uint cost)
        {
            GCCost.text = cost.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
