/*
 * Turns on-screen button presses into dispatcher events. Attacks send a single Command and moves
 * send a one-element List<Command>, so listeners must cast according to the event.
 */
using System.Collections.Generic;
using UnityEngine;
using DemoObserver;

public class GetInput : MonoBehaviour
{
    public void PunchPointDown()
    {
        // Punch and kick share OnAttackInput; only the Command value tells them apart.
        this.PostEvent(EventID.OnAttackInput, Command.Attack);
    }

    public void KickPointerDown()
    {
        this.PostEvent(EventID.OnAttackInput, Command.Kick);
    }

    public void ForwardPointerDown()
    {
        List<Command> commands = new List<Command>();
        commands.Add(Command.Forward);
        this.PostEvent(EventID.OnMoveInput, commands);
    }

    public void UpPointerDown()
    {
        List<Command> commands = new List<Command>();
        commands.Add(Command.Up);
        this.PostEvent(EventID.OnMoveInput, commands);
    }

    public void BackPointerDown()
    {
        List<Command> commands = new List<Command>();
        commands.Add(Command.BackWard);
        this.PostEvent(EventID.OnMoveInput, commands);
    }

    public void MovePointerUp()
    {
        // Listeners receive null here, because no parameter is passed.
        this.PostEvent(EventID.OnMoveInputUp);
    }
}
