using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace APE.model
{
    /// <summary>
    /// Keeps the chain from root to the current folder. nodesOnPath[0] is always the root, and the
    /// last entry is the leaf.
    /// </summary>
    public class FileStructure
    {
        //POLA
        public RootNode root = null;
        public AbstractNode leaf = null;
        public List<AbstractNode> nodesOnPath = new List<AbstractNode>();



        //KONSTRUKTOR
        public FileStructure(string loadThis)
        {
            //tworzymy stronę Roota, która trzyma w sobie informacje o wszystkich dyskach
            root = new RootNode(); 
            //ładujemy root
            root.accept(new FSLoadVisitor());

            //teraz założymy że Root jest wierzchołkiem (leaf), potem będzie schodzołem w głąb dopóki istnieje
            //odpowiadowy folder
            AbstractNode temp = root;

           
            //zainicjowanie zmiennych lokalnych
            String tempDir;

            //sprawdzam czy podany adres do ladowania jest prawidlowy
            if (!FileStructure.isCorrectPath(loadThis))
               loadThis = "";

            // Root goes in first, so goBack can never pop past it.
            nodesOnPath.Add(temp);
            //dopoki nie uzyskamy pustej nazwy z wczytania do takiej zmiennej to wykonuj petle
            while (loadThis.Length != 0)
            {

                //wycinamy od poczatki do znaku odstepu i zapisujemy do zmiennej pomocniczej
                //to jest nazwa folderu
                tempDir = loadThis.Substring(0, loadThis.IndexOf("\\"));
                //tniemy dalej az do konca znaku rozdzielania
                //a Substring zwraca do konca stringa znak
                //zaczynajac od wskazanego punktu
                loadThis = loadThis.Substring(loadThis.IndexOf("\\") + 1);

                //dla kazdego dziecka czyli w tym konkretnym miejscu dla kazdego glownego 
                //katalogu juz wczytanego dysku
                foreach (AbstractNode node in temp.children)
                {
                    //wczytujemy zawartosc naszego poziomu, czyli wczytujemy liste dysków
                    node.accept(new FSLoadVisitor());
                    //jeśli nazwy dysków się zgadzają, to znajdujemy nasz dysk
                    if (tempDir == node.Name)
                    {
                        //ustalamy, że dysk jest naszym liściem w hierarchii
                        temp = node;
                        // Only a child whose Name equals the path segment becomes the new temp.
                        // Segments are cut at each backslash, which is why the path must end with
                        // one.
                        temp.isOnCurrentPath = true;
                        temp.loadChildren();
                        


                    }
                }
                // A segment that matches no child ends the walk at the deepest folder found.
                if (temp == nodesOnPath[nodesOnPath.Count - 1])
                    break;
                // One entry is added per matched path segment. For "C:\Users\" that gives Root,
                // C:, Users.
                nodesOnPath.Add(temp);
            }

            //teraz liscie ktore podane sa w sciezce sa w temp
            //przypisujemy je do leaf 
            //ale taki podany folder moze wskazywac na plik ktory mozna nie rozpoznawac
            //dlatego trzeba to przejsc
            leaf = temp;


        }

        #region methods
        /// <summary>
        /// dodaje do ścieżek i tym samym wchodzi głębiej ze scieżką
        /// </summary>
        /// <param name="node"></param>
        public void goDeeper(AbstractNode node)
        {
            // node becomes the new leaf and is loaded on entry. It is expected to be a child of
            // the current leaf.
            nodesOnPath.Add(node);
            leaf = node;
            leaf.accept(new FSLoadVisitor());
        }


        /// <summary>
        /// Accepts an empty string, or an upper-case drive letter, a colon and a backslash,
        /// followed by word-character folders that each end in a backslash. "C:\Users\" passes, but
        /// "C:\Users" and "c:\" do not. IgnorePatternWhitespace lets the pattern span several
        /// lines.
        /// </summary>
        public static bool isCorrectPath(string dir)
        {
            //wyrażenie regularne aby sprawdzic czy dana sciezka startowa poprawna jest
            //oznaczenie gdzie zaczyna sie i konczy stringowanie zwykła ` w sensie
            //użyłem @ bo do domyślnego stringowania używam \"sprawdź w dokumentacji" w sensie \ to zwykły ukośnik
            //a bez @ popieprzone sie dziedziczny zapis ścieżek
            //([\w]+\\)  - tworzenie grupy znaków odpowiedzialnego za sprawdzanie czy przypadkiem poprawnie ścieżka podana
            //                                                                                   jest
            //[\w]       - oznacza wyrażenie jednoliterowe \w oznacza cokolwiek z alfabetu
            //[\w]+      - tu jest + czyli bodajże od 1 do nieskończonosci dowolnie litery
            //[\w]+\     - dodatkowo potrzebuje by zakończyc znakiem zwykłego ukośnika \\ - czyli nie jaka dive tam jest wyjątkowa
            // zwykły slesz
            //http://msdn.microsoft.com/en-us/library/ms131396.aspx

            String Pattern = @"
	                                   ^$ |
                                       ^
										[A-Z]:\\
                                            ([\w]+\\)*
                                       $
                                   ";
            //ustalic flagi obslugi z ignoruj biale znaki i flaga m ignorowanie konca i poczatku wiersza
            // i sprawdzaj kazdy wiersz
            if (!Regex.IsMatch(dir, Pattern,RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace))
            {
                Debug.WriteLine("Startup string is not valid! Using Root as the initial folder.");
                return false;
            }
            return true;
        }



        /// <summary>
        /// Returns false at the first character Windows forbids in file names. An empty name
        /// returns true.
        /// </summary>
        public static bool hasCorrectChars(string name)
        {
            foreach (char c in name)
            {
                switch (c)
                {
                    case '"':
                    case '*':
                    case '/':
                    case ':':
                    case '<':
                    case '>':
                    case '?':
                    case '\\':
                    case '|':
                        Debug.WriteLine("Character '" + c + "' is not allowed in the file name.");
                        return false;
                    default: break;
                }

            }
            return true;
        }

        /// <summary>
        /// Goes towards Root. Root's the end of the Universe
        /// </summary>
        public void goBack()
        {
            // With fewer than two entries the leaf is the root itself.
            if (nodesOnPath.Count < 2) return;

            nodesOnPath.Remove(leaf);
            // The entry before the removed leaf becomes the leaf and is reloaded.
            leaf = nodesOnPath[nodesOnPath.Count - 1];
            leaf.accept(new FSLoadVisitor());
        }

        /// <summary>
        /// Reloads every node from the root down. At the first node whose next path entry is no
        /// longer among its children, the path is cut there and that node becomes the leaf. For
        /// example, if Users was deleted, Root, C:, Users, A becomes Root, C:.
        /// </summary>
        public void refresh()
        {
            for (int i = 0; i < nodesOnPath.Count; i++)
            {
                // Access errors are only logged, so one locked folder does not stop the walk.
                try
                {
                    nodesOnPath[i].accept(new FSLoadVisitor());
                    nodesOnPath[i].loadChildren();
                }
                catch (System.UnauthorizedAccessException exc)
                {
                    Debug.WriteLine(exc.Message);
                }
                catch (System.Security.SecurityException exc)
                {
                    Debug.WriteLine(exc.Message);
                }

                // The last node has no successor to check.
                if (i == nodesOnPath.Count - 1) break;

                bool isOnPath = false;
                foreach (AbstractNode node in nodesOnPath[i].children)
                {
                    // Children are matched by Name, not by reference.
                    if (node.Name == nodesOnPath[i + 1].Name)
                        isOnPath = true;
                }

                if (!isOnPath)
                {
                    nodesOnPath.RemoveRange(i + 1, nodesOnPath.Count - i - 1);
                    leaf = nodesOnPath[i];
                    return;
                }
            }
        }
        #endregion

    }
}
