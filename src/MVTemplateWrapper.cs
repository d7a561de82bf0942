/*
 * Serializable holder for an MVTemplate array kept in the field objects.
 */
using System;

[Serializable]
public class MVTemplateWrapper
{
	public MVTemplate[] objects;
}
