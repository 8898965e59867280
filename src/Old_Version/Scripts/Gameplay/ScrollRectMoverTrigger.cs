using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Для чего:
/// скрипт заглушка, через инспектор позволяет выбирать необходимые события например плавный скролл мира
/// </summary>
public class ScrollRectMoverTrigger : MonoBehaviour
{
    [Space]
    [SerializeField] private string onTriggerEnterColliderName;
    [SerializeField] private UnityEvent onTriggerEnterEvent;

    public string OnTriggerEnterColliderName { get { return onTriggerEnterColliderName; } set { onTriggerEnterColliderName = value; } }
    public UnityEvent OnTriggerEnterEvent { get { return onTriggerEnterEvent; } set { onTriggerEnterEvent = value; } }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Exact name match, case-sensitive; needs a 2D trigger collider and a rigidbody on one
        // side to fire.
        if (collision.name == OnTriggerEnterColliderName)
        {
            OnTriggerEnterEvent.Invoke();
        }
    }
}
