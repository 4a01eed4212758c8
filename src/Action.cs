/*
 * Declares a four-member enum whose values default to zero through three.
 */
using System;

public enum Action
{
	playhitwall,
	playhitwood,
	playhitvendingelec,
	playhitiron
}
