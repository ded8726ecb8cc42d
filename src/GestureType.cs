/// <summary>
/// The kinds of touch and device gestures that can be recognised.
/// </summary>
public enum GestureType {

    /// <summary>
    /// Tap, i.e. touching the screen with a single finger.
    /// </summary>
    TAP,
    
    /// <summary>
    /// Drag, i.e. moving a finger with contact to the screen.  
    /// </summary>
    DRAG,
    
    /// <summary>
    /// Swipe, i.e. sudden movements of the finger on the screen with
    /// contact.
    /// </summary>
    SWIPE,
    
    /// <summary>
    /// Hold, i.e. touching our finger on the screen for some time.
    /// </summary>
    HOLD,

    /// <summary>
    /// Shake, i.e. sudden movement for the device.
    /// </summary>
    SHAKE,

    /// <summary>
    /// Pinch, i.e. zoom gesture with two or more fingers.
    /// </summary>
    PINCH,

    /// <summary>
    /// Touch, i.e. multi-touch gesture.
    /// </summary>
    TOUCH,
}
