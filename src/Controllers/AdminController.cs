/*
 * Runs the admin pages: login, the list of open shops, the review of pending shop requests, and
 * moving shops between "open" and "pending". Admin signs an admin in and stores the matched record
 * in Session["admin"]. Every other action sends the user to Login while that key is null. The
 * action remove sets a shop to pending and queues a Request for its owner, and approve opens a
 * shop and deletes the Requests of owners left with no pending shop. The action requests joins
 * Request, shopowner and pending shop into rows for the view.
 */
using belletra.com.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace belletra.com.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Entities read through this context are tracked, so setting their properties and calling
        /// SubmitChanges writes the changes back.
        /// </summary>
        DataClasses1DataContext db = new DataClasses1DataContext();

        public ActionResult Login()
        {
            return View();
        }
        public ActionResult Admin()
        {
            string name;
            string pass;
            admin u;
            // A session admin is checked against the database again on each visit, so an admin
            // whose stored name or password has changed is sent back to Login.
            if (Session["admin"] != null)
            {
                u = (admin)Session["admin"];
                name = u.Name;
                pass = u.Password;
            }
            else
            {
                name = Request["name"];
                pass = Request["pass"];
            }
            try
            {
                // First throws InvalidOperationException when no admin matches, and the catch
                // below turns that into a redirect to Login.
                var user = db.admins.First(c => c.Name.Equals(name) && c.Password.Equals(pass));
                List<shop> shops = new List<shop>();
                foreach(shop s in db.shops)
                {
                    if (s.OpenStatus.Equals("open"))
                    {
                        shops.Add(s);
                    }
                }
                ViewBag.shops = shops;
                // The session is set only after a match, so failed attempts leave it as it was.
                Session["admin"] = user; 
                return View();
            }
            catch (InvalidOperationException) { return RedirectToAction("Login"); }
        }
        public ActionResult requests()
        {
            if (Session["admin"] == null) return RedirectToAction("Login");
            List<Request> r = new List<Request>();
            foreach (Request req in db.Requests)
            {
                r.Add(req);
            }
            List<shopowner> owners = new List<shopowner>();
            // An owner is added once for each Request carrying its id, so an owner with two
            // requests appears twice.
            foreach (Request re in r)
            {
                foreach (shopowner s in db.shopowners)
                {
                    if (s.Id.Equals(re.uid))
                    {
                        owners.Add(s);
                    }
                }
            }
            List<shop> sh = new List<shop>();
            foreach (shopowner s in owners)
            {
                foreach(shop sp in db.shops)
                {
                    if(s.sid==sp.Id&&sp.OpenStatus.Equals("pending"))
                    {
                        sh.Add(sp);
                    }
                }
            }
            List<row> list = new List<row>();
            int i = 0;
            row tmp;
            // Owners are kept only if they own a shop in sh, and the i-th kept owner is paired
            // with sh[i]; for example, the first kept owner gets the name and id of sh[0].
            foreach (shopowner s in owners.Where(o => sh.Any(c => c.Id == o.sid)))
            {
                tmp = new row();
                tmp.sName = sh.ElementAt(i).Name;
                tmp.shopId = sh.ElementAt(i).Id;
                tmp.Name = s.Name;
                tmp.Contact = s.Contact;
                tmp.Email = s.Email;
                list.Add(tmp);
                i++;
            }
            ViewBag.list = list;
            return View();
        }
        public ActionResult approve(int shop)
        {
            if (Session["admin"] == null) return RedirectToAction("Login");
            // If no shop has this id, nothing is saved and the request cleanup still runs.
            foreach(Models.shop s in db.shops)
            {
                if(s.Id==shop)
                {
                    s.OpenStatus = "open";
                    db.SubmitChanges();
                    break;
                }
            }
            List<Request> r = new List<Request>();
            foreach (Request req in db.Requests)
            {
                r.Add(req);
            }
            List<shopowner> owners = new List<shopowner>();
            foreach (Request re in r)
            {
                foreach (shopowner s in db.shopowners)
                {
                    if (s.Id.Equals(re.uid))
                    {
                        owners.Add(s);
                    }
                }
            }
            List<Models.shop> sh = new List<Models.shop>();
            foreach (shopowner s in owners)
            {
                bool found = false;
                foreach (Models.shop sp in db.shops)
                {
                    if (s.sid == sp.Id && sp.OpenStatus.Equals("pending"))
                    {
                        sh.Add(sp);
                        found = true;
                    }
                }
                // An owner whose shop is no longer pending loses its Request rows, so a shop that
                // was just approved drops out of the requests list.
                if(found==false)
                {
                    foreach(Request req in db.Requests)
                    {
                        if(req.uid==s.Id)
                        {
                            db.Requests.DeleteOnSubmit(req);
                            db.SubmitChanges();
                        }
                    }
                }
            }
            return RedirectToAction("requests");
        }
        public ActionResult remove(int id)
        {
            if (Session["admin"] == null) return RedirectToAction("Login");
            // First throws when no shop, or no owner of the shop, has this id.
            shop s = db.shops.First(c => c.Id == id);
            s.OpenStatus = "pending";
            shopowner so=db.shopowners.First(c=>c.sid==id);
            Request r = new Request();
            r.uid = so.Id;
            db.Requests.InsertOnSubmit(r);
            // A single SubmitChanges saves both the status change and the new Request.
            db.SubmitChanges();
            return RedirectToAction("Admin/Admin");
        }
    }
}
