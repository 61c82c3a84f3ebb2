// Called with the index of the UIAlert button that was pressed (0 is the affirmative one).
public delegate void UIAlertAction(int idx);
