/*
 * Four tonemapping options: Disabled, Photographic, FilmicHable and FilmicACES, held as enum
 * values.
 */
using UnityEngine;

namespace AmplifyColor
{
    public enum Tonemapping
    {
        Disabled,
        Photographic,
        FilmicHable,
        FilmicACES
    }
}
