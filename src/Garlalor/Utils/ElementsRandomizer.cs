/*
 * Picks one of the elements at random by weight. The weights cover every element but the last,
 * which takes what is left up to 1. With debugOn each pick is logged with the number drawn.
 */
using UnityEngine;

namespace Garlalor.Utils
{
    public class ElementsRandomizer<T>
    {
        private T[] _elements;
        private float[] _probabilities;
        private bool _debugOn;

        public ElementsRandomizer(T[] elements, float[] probabilities, bool debugOn = false)
        {
            _elements = elements;
            _probabilities = probabilities;
            _debugOn = debugOn;
        }

        public T Get()
        {
            float random = Random.Range(0f, 1f);
            T element = _elements[_elements.Length - 1];
            float sum = 0f;
            for (int i = 0; i < _probabilities.Length; i++)
            {
                sum += _probabilities[i];
                if (random < sum)
                {
                    element = _elements[i];
                    break;
                }
            }
            if (_debugOn)
            {
                Debug.Log("[ElementsRandomizer] " + random + " -> " + element);
            }
            return element;
        }
    }
}
