/*
 * Declares an empty controller that adds nothing to AppController for its scene.
 */
using UnityEngine;
using WeldaNex;
using App.Model;

namespace App.Controller
{
    public class NewsController : AppController<NewsController>
    {
    }
}
