/*
 * Remembers the last tile index a land piece used.
 */
using UnityEngine;

public class Land : FieldObject {
    public bool isAbsItem;
    private int _lastTileIndex = -1;

    private void Start() {
        this._lastTileIndex = -1;
    }

    private void SetLastIndex(int index_p) {
        this._lastTileIndex = index_p;
    }

    /// <summary>
    /// Returns true, with isAbsItem cleared, only when the index has changed; after Start, any
    /// index but -1 counts as new.
    /// </summary>
    public bool IsNewIndex(int index_p) {
        if (this._lastTileIndex != index_p) {
            this.isAbsItem = false;
            this.SetLastIndex(index_p);
            return true;
        }
        else {
            return false;
        }
    }
}
