/* Stand-in for the iOS store plug-in that PayBuildIOS reaches through DllImport("__Internal").
   Built by gcc into libgamestore.so during the stubs build (see Stubs.csproj). The six functions
   hand each call to the managed store stand-in (StoreStandIn.cs), which registers its functions
   through StoreStandIn_Register when the library is loaded. */
typedef void (*void_fn)(void);
typedef int (*int_fn)(void);
typedef void (*buy_fn)(const char *, const char *, const char *, const char *);

static void_fn init_fn, request_fn, alert_fn;
static int_fn available_fn;
static buy_fn buy_fn_, restore_fn;

void StoreStandIn_Register(void_fn init, int_fn available, void_fn request, void_fn alert, buy_fn buy, buy_fn restore)
{
    init_fn = init; available_fn = available; request_fn = request; alert_fn = alert; buy_fn_ = buy; restore_fn = restore;
}

void InitIAPManager(void) { if (init_fn) init_fn(); }
int IsProductAvailable(void) { return available_fn ? available_fn() : 0; }
void RequstProductInfo(void) { if (request_fn) request_fn(); }
void GetProductFailAlert(void) { if (alert_fn) alert_fn(); }

void BuyProduct(const char *productId, const char *gameObjName, const char *callbackMethodName, const char *productCost)
{
    if (buy_fn_) buy_fn_(productId, gameObjName, callbackMethodName, productCost);
}

void RestoreProduct(const char *productId, const char *gameObjName, const char *callbackMethodName, const char *productCost)
{
    if (restore_fn) restore_fn(productId, gameObjName, callbackMethodName, productCost);
}
