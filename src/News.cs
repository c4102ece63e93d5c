/*
 * Supplies a random headline from one of three string lists, chosen by topic.
 */
using UnityEngine;

public class News : MonoBehaviour
{
    public string[] realNews;
    public string[] fakeNews;
    public string[] uselessNews;

    internal string GetNews(NewsTopics topics)
    {
        switch (topics)
        {
            case NewsTopics.REAL_NEWS:
                // The int overload excludes the upper bound, so every index is valid, but an empty
                // list throws IndexOutOfRangeException.
                return realNews[Random.Range(0, realNews.Length)];
            case NewsTopics.FAKE_NEWS:
                return fakeNews[Random.Range(0, fakeNews.Length)];
            case NewsTopics.USELESS_NEWS:
                return uselessNews[Random.Range(0, uselessNews.Length)];
        }
        // Any topic outside the three cases gets null.
        return null;
    }

}
