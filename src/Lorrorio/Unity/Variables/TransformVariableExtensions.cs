using UnityEngine;

namespace Lorrorio.Unity.Variables
{
    public static class TransformVariableExtensions
    {
        /// <summary>
        /// Turns on the child of that name and turns off the others; an empty name turns them all
        /// off.
        /// </summary>
        public static void SelectChild(this Transform self, string name)
        {
            foreach (Transform child in self)
            {
                child.gameObject.SetActive(!string.IsNullOrEmpty(name) && child.name == name);
            }
        }
    }
}
