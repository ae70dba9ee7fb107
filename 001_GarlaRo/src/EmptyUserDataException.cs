/*
 * Exception type for empty user data. ToString returns a fixed tag without the message.
 */
using UnityEngine;
using System;

public class EmptyUserDataException : Exception {
	public EmptyUserDataException() : base() {}
	public EmptyUserDataException(string message) : base(message) {}

	public override string ToString () {
		return string.Format ("[EmptyUserDataException]");		
	}
}
