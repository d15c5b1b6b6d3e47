/*
 * Shows the attached DialogBubble while a collider tagged Player is inside this trigger, and hides
 * it when that collider leaves.
 */
using UnityEngine;

public class DialogTrigger : MonoBehaviour {

    [SerializeField]
    DialogBubble bubble;

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            bubble.Show();
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            bubble.Hide();
        }
    }
}
