/*
 * Shows popup windows one at a time, using a CurrentWindow and a stack shared by all instances.
 * Show scales the current window out without popping, pushes it, and scales this one in from zero.
 * Close scales the window out; when that finishes it pops the previous window and shows it again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class Window : MonoBehaviour
{
    public static Window CurrentWindow;
    [SerializeField] protected GameObject _window;
    private bool _animationComplete;
    private bool _closing;


    /// <summary>
    /// The stack is static and is created in Show the first time one window covers another.
    /// </summary>
    private static Stack<Window> _windowsStack;
    public virtual void Show()
    {
        // Showing the window that is already current only replays its animation; nothing is
        // pushed.
        if (CurrentWindow != null && CurrentWindow != this)
        {
            if (_windowsStack == null) _windowsStack = new Stack<Window>();

            _windowsStack.Push(CurrentWindow);
            CurrentWindow.AnimatedHide(false);
        }

        CurrentWindow = this;
        AnimatedShow();
    }



    public virtual void Close()
    {
        // Stops a second Close from starting another hide; AnimatedShow resets the flag.
        if (_closing) return;
        _closing = true;
        AnimatedHide(true);
    }

    private void AnimatedShow()
    {
        _animationComplete = false;
        _closing = false;
        _window.SetActive(true);

        var sequence = DOTween.Sequence();
        // Scale starts at zero and grows to 1 over 0.1 seconds.
        _window.transform.localScale = Vector3.zero;
        sequence.Append(_window.transform.DOScale(1f, 0.1f));
        sequence.AppendCallback(() =>
        {
            _animationComplete = true;
        });
        sequence.Play();
    }
    private void AnimatedHide(bool nextFromStack)
    {
        var sequence = DOTween.Sequence();
        sequence.Append(_window.transform.DOScale(0f, 0.1f));
        sequence.AppendCallback(() =>
        {
            _window.SetActive(false);

            // False when another window's Show hid this one, so the stack is popped only on Close.
            if (nextFromStack)
            {
                CurrentWindow = null;
                if (_windowsStack != null && _windowsStack.Count > 0)
                {
                    CurrentWindow = _windowsStack.Pop();
                    CurrentWindow.AnimatedShow();
                }
            }
        });
        sequence.Play();
    }

    private void OnDestroy()
    {
        // Destroying any window empties the shared stack and clears CurrentWindow for all windows.
        if (_windowsStack != null) _windowsStack.Clear();
        CurrentWindow = null;
    }

}
