/*
 * Keeps only the top page mask visible. Pushing a mask fades out the previous top, and popping one
 * fades the new top back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PageMaskStack : SingletonMonoBehaviour<PageMaskStack> {

    private Stack<PageMask> stack;

    void Awake() {
        stack = new Stack<PageMask>();
    }

    public void Push(PageMask mask) {
        if (stack.Count != 0) {
            stack.Peek().Hide();
        }

        stack.Push(mask);
    }

    /// <summary>
    /// Calling Pop on an empty stack throws InvalidOperationException, so every Pop needs an
    /// earlier Push.
    /// </summary>
    public void Pop() {
        stack.Pop();

        if(stack.Count != 0) {
            stack.Peek().Show();
        }
    }
}
