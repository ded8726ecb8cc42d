using UnityEngine;

/// <summary>
/// Interface for object with associated pop- and unpop- transitions.
/// </summary>
public interface IPoppable
{
    /// <summary>
    /// Pop transition.
    /// </summary>
	void  Pop();

    /// <summary>
    /// PopEnd transition.
    /// </summary>
    void  PopEnd();

    /// <summary>
    /// PopStart transition.
    /// </summary>
    void PopStart();

    /// <summary>
    /// Unpop transition.
    /// </summary>
    void  Unpop();

    /// <summary>
    /// UnpopStart transition.
    /// </summary>
    void UnpopStart();

    /// <summary>
    /// UnpopEnd transition.
    /// </summary>
    void UnpopEnd();
}
