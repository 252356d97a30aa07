/*
 * Carries a name and a MessageKind target to event handlers, plus a handled flag fixed at
 * construction; the two-argument constructor passes false.
 */
using System;

internal sealed class SelectionEventArgs : EventArgs
{
    private string m_name;
    private MessageKind m_target;
    private bool m_handled;

    internal SelectionEventArgs(string name, MessageKind target) : this(name, target, false)
    {
    }

    internal SelectionEventArgs(string name, MessageKind target, bool handled)
    {
        this.m_name = name;
        this.m_target = target;
        this.m_handled = handled;
    }

    internal string Name() { return this.m_name; }
    internal MessageKind Target() { return this.m_target; }
    internal bool IsHandled() { return this.m_handled; }
}
