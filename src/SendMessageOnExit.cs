/*
 * On leaving an animator state, sends _message to _target, falling back to the animator's own
 * object; receivers are optional.
 */
using UnityEngine;

public class SendMessageOnExit : StateMachineBehaviour
{
    [SerializeField]
    private string _message;

    [SerializeField]
    private GameObject _target;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(_target == null && animator != null && animator.gameObject != null)
        {
            // The fallback is stored in the field, so later exits reuse it.
            _target = animator.gameObject;
        }

        if (_target != null)
        {
            _target.SendMessage(_message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
